using OptoProductModuleApi.Dtos;

namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// The controller of one kind of electronic.
    /// </summary>
    public interface ISpecificDeviceController : IDeviceController
    {
        ProductProperties[] ProductTypesList { get; }

        IProperty[] GetElectronicProperties();

        IProperty[] GetProductProperties(ProductProperties product);

        IDeviceErrorState[] GetDeviceErrorsAndWarnings();

        void ResetErrorFlags();

        void AssignProducts();

        bool Connect(IIpAddressPortPair ipPair);

        bool IsProductRefreshAllowed();
    }
}
