// Stand-in for the device side of a board SDK's controller: what every simulated controller of
// the stand-in SDKs shares. It is connected once connected and until disconnected, and reports the
// electronic its module made it for and the products and error flags a test gives it, as the board
// would.
using System.Collections.Generic;
using GeneralModuleCore.Device.Properties;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;

namespace GeneralModuleCore.Device
{
    public abstract class SimulatedDeviceController : ISpecificDeviceController
    {
        private bool _connected;

        public ElectronicProperties ElectronicsType { get; set; }

        public ProductProperties[] ProductTypesList { get; set; } = new ProductProperties[0];

        public List<IDeviceErrorState> ErrorFlags { get; } = new List<IDeviceErrorState>();

        public bool Connect(IDevicePort port) => _connected = true;

        public bool Connect(IIpAddressPortPair ipAddressPortPair) => _connected = true;

        public void Disconnect(bool cleanUp) => _connected = false;

        public bool IsConnected() => _connected;

        public virtual bool Reconnect() => _connected = true;

        public void CleanUpDevice()
        {
        }

        public void AssignProducts()
        {
        }

        public IProperty[] GetElectronicProperties() =>
            new IProperty[] {new ElectronicTypeProperty(ElectronicsType.Type.Type), new ElectronicSerialNumberProperty(ElectronicsType.SerialNumber)};

        public IProperty[] GetProductProperties(ProductProperties product) =>
            new IProperty[] {new ProductTypeProperty(product.Type.Type), new ProductSerialNumberProperty(product.SerialNumber)};

        public IDeviceErrorState[] GetDeviceErrorsAndWarnings() => ErrorFlags.ToArray();

        public void ResetErrorFlags() => ErrorFlags.Clear();

        public bool IsProductRefreshAllowed() => true;
    }
}
