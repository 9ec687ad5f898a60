namespace OptoProductModuleApi.Dtos
{
    public enum ENotificationType
    {
        Info,
        Success,
        Warning,
        Error,
        /// <summary>
        /// The aliases share values, so ToString may give either name.
        /// </summary>
        ERROR = Error,
        SUCCESS = Success,
    }
}
