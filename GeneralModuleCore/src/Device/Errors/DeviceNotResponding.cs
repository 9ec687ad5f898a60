namespace GeneralModuleCore.Device.Errors
{
    /// <summary>
    /// The error of a device that no longer answers; a module gives it its text.
    /// </summary>
    public class DeviceNotResponding
    {
        public const int DeviceNotRespondingCode = -1;

        public int Code => DeviceNotRespondingCode;
    }
}
