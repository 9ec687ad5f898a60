namespace OptoProductModuleApi.Dtos
{
    /// <summary>
    /// An electronic (board, camera or setup of several): its type and serial number.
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

        public override bool Equals(object obj)
        {
            return obj is ElectronicProperties other && Equals(other.Type, Type) && other.SerialNumber == SerialNumber;
        }

        public override int GetHashCode()
        {
            return ((Type?.GetHashCode() ?? 0) * 397) ^ (SerialNumber?.GetHashCode() ?? 0);
        }
    }
}
