namespace OptoProductModuleApi.Dtos
{
    /// <summary>
    /// An electronic board: its type and serial number.
    /// </summary>
    public class ElectronicProperties
    {
        public ElectronicType Type { get; }

        public string SerialNumber { get; }

        public ElectronicProperties(ElectronicType type, string serialNumber)
        {
            Type = type;
            SerialNumber = serialNumber;
        }
    }
}
