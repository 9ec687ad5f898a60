namespace OptoProductModuleApi.Dtos
{
    /// <summary>
    /// A product (lens, actuator) connected to an electronic: its type and serial number.
    /// </summary>
    public class ProductProperties
    {
        public ProductType Type { get; }

        public string SerialNumber { get; }

        public ProductProperties(ProductType type, string serialNumber)
        {
            Type = type;
            SerialNumber = serialNumber;
        }

        public override bool Equals(object obj)
        {
            return obj is ProductProperties other && Equals(other.Type, Type) && other.SerialNumber == SerialNumber;
        }

        public override int GetHashCode()
        {
            return ((Type?.GetHashCode() ?? 0) * 397) ^ (SerialNumber?.GetHashCode() ?? 0);
        }
    }
}
