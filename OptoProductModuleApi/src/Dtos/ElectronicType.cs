namespace OptoProductModuleApi.Dtos
{
    /// <summary>
    /// The type of an electronic board, and the board it stands in for when it runs another
    /// board's firmware.
    /// </summary>
    public class ElectronicType
    {
        public string Type { get; }

        public string SubType { get; }

        public ElectronicType(string type) : this(type, null)
        {
        }

        public ElectronicType(string type, string subType)
        {
            Type = type;
            SubType = subType;
        }

        public override bool Equals(object obj)
        {
            return obj is ElectronicType other && other.Type == Type && other.SubType == SubType;
        }

        public override int GetHashCode()
        {
            return ((Type?.GetHashCode() ?? 0) * 397) ^ (SubType?.GetHashCode() ?? 0);
        }

        public override string ToString()
        {
            return Type;
        }
    }
}
