namespace OptoProductModuleApi.Dtos
{
    /// <summary>
    /// An error or warning flag a device reports, by its code.
    /// </summary>
    public interface IDeviceErrorState
    {
        int Code { get; }
    }
}
