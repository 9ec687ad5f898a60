using OptoProductModuleApi.Dtos;

namespace GeneralModuleCore.Device.Properties
{
    /// <summary>
    /// A property that every electronic or product reports; the class tells which one it is.
    /// </summary>
    public abstract class AbstractProperty : IProperty
    {
        /// <summary>
        /// Value is stored as given, null included. Equals is not overridden here, so two
        /// properties with the same Value are still different objects.
        /// </summary>
        protected AbstractProperty(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    /// <summary>
    /// The subclasses add nothing but their type, which is the only thing telling which property a
    /// Value is.
    /// </summary>
    public class BoardVersionProperty : AbstractProperty
    {
        public BoardVersionProperty(string value) : base(value)
        {
        }
    }

    public class ElectronicSerialNumberProperty : AbstractProperty
    {
        public ElectronicSerialNumberProperty(string value) : base(value)
        {
        }
    }

    public class ProductSerialNumberProperty : AbstractProperty
    {
        public ProductSerialNumberProperty(string value) : base(value)
        {
        }
    }

    public class ElectronicTypeProperty : AbstractProperty
    {
        public ElectronicTypeProperty(string value) : base(value)
        {
        }
    }

    public class ProductTypeProperty : AbstractProperty
    {
        public ProductTypeProperty(string value) : base(value)
        {
        }
    }
}
