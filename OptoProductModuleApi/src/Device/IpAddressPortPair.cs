namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// An address and port, or for a device found by its transport layer, the location that
    /// transport layer gave it.
    /// </summary>
    public class IpAddressPortPair : IIpAddressPortPair
    {
        public IpAddressPortPair(string ipAddress, int port)
        {
            IpAddress = ipAddress;
            Port = port;
        }

        public IpAddressPortPair(string ipAddress, string locationString)
        {
            IpAddress = ipAddress;
            LocationString = locationString;
        }

        public string IpAddress { get; }

        public int Port { get; }

        public string LocationString { get; }
    }
}
