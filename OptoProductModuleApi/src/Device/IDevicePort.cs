namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// A port an electronic is reached through, with the USB product id of its adapter.
    /// </summary>
    public interface IDevicePort
    {
        string Pid { get; }
    }
}
