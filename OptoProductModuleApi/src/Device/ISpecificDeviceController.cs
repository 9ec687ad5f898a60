using OptoProductModuleApi.Dtos;

namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// The controller of one kind of electronic, with the products connected to it.
    /// </summary>
    public interface ISpecificDeviceController : IDeviceController
    {
        bool Connect(IIpAddressPortPair ipAddressPortPair);

        ProductProperties[] ProductTypesList { get; }

        /// <summary>Asks the electronic which products are connected to it.</summary>
        void AssignProducts();

        IProperty[] GetElectronicProperties();

        IProperty[] GetProductProperties(ProductProperties product);

        IDeviceErrorState[] GetDeviceErrorsAndWarnings();

        void ResetErrorFlags();

        /// <summary>Whether the products may be asked for now, as the polling does.</summary>
        bool IsProductRefreshAllowed();
    }
}
