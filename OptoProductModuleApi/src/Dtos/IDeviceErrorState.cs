namespace OptoProductModuleApi.Dtos
{
    /// <summary>
    /// An error or warning flag an electronic reports, by its code.
    /// </summary>
    public interface IDeviceErrorState
    {
        int Code { get; }

        EDeviceErrorType ErrorType { get; }
    }
}
