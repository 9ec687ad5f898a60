namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// A port a device is reached through.
    /// </summary>
    public interface IDevicePort
    {
    }
}
