namespace OptoProductModuleApi.Dtos
{
    /// <summary>
    /// The state of an electronic's errors, from the least to the most severe.
    /// </summary>
    public enum EDeviceErrorType
    {
        None,
        NoError,
        Warning,
        Error,
        PortNotResponding,
    }
}
