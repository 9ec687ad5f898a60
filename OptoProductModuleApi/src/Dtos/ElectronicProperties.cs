namespace OptoProductModuleApi.Dtos
{
    /// <summary>
    /// An electronic as it identified itself: its type and serial number.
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

        public override string ToString()
        {
            return $"{Type} {SerialNumber}";
        }
    }
}
