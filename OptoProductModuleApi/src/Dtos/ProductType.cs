namespace OptoProductModuleApi.Dtos
{
    public class ProductType
    {
        public string Type { get; }

        public ProductType(string type)
        {
            Type = type;
        }

        public override bool Equals(object obj)
        {
            // Equal by Type only, compared case-sensitively; two null Types count as equal.
            return obj is ProductType other && other.Type == Type;
        }

        public override int GetHashCode()
        {
            return Type?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return Type;
        }
    }
}
