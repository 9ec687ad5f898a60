namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// A serial port by number, with the USB vendor and product id of its adapter.
    /// </summary>
    public class ComPort : IDevicePort
    {
        public ComPort(int number, string vid, string pid)
        {
            Number = number;
            Vid = vid;
            Pid = pid;
        }

        public ComPort(int number) : this(number, null, null)
        {
        }

        public int Number { get; }

        public string Vid { get; }

        public string Pid { get; }

        public string Name => "COM" + Number;

        public override string ToString()
        {
            return Name;
        }
    }
}
