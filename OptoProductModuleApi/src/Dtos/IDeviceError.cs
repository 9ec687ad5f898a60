namespace OptoProductModuleApi.Dtos
{
    /// <summary>
    /// An error a device reports, by its code, with the text shown for it.
    /// </summary>
    public interface IDeviceError
    {
        int Code { get; }

        string ErrorMessage { get; }
    }
}
