namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// Where an electronic is reached on the network.
    /// </summary>
    public interface IIpAddressPortPair
    {
        string IpAddress { get; }
    }
}
