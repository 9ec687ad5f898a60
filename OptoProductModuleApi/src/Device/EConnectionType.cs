namespace OptoProductModuleApi.Device
{
    public enum EConnectionType
    {
        /// <summary>
        /// ComPort is 0, so default(EConnectionType) is ComPort.
        /// </summary>
        ComPort,
        Ethernet,
    }
}
