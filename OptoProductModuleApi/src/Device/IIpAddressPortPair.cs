namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// The network address and port a device is reached at.
    /// </summary>
    public interface IIpAddressPortPair
    {
    }
}
