/*
 * Creates one intercepted controller per device through the injected container resolver and stores
 * it in the shared holder under the device's id. Later lookups and removals go through that
 * holder, so Get finds a controller only after Resolve has registered one for that id.
 */
using Unity;
using Unity.Resolution;
using ICC_4c_Pwm.Device;
using ICC_4c_Pwm.Holders;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Dtos;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using CylaTo.Module;

namespace ICC_4c_Pwm.Module
{
    public class Icc4CPwmDeviceControllerResolver : IDeviceControllerResolver
    {
        [Dependency]
        public IIcc4CPwmDeviceControllerHolder ProductControllersHolder { private get; set; }

        [Dependency]
        public IContextResolver Resolver { private get; set; }

        public ISpecificDeviceController Resolve(ElectronicProperties electronicProperties, EntityId id, EConnectionType connectionType)
        {
            // The overrides fill constructor parameters by name; the Ethernet flag is true only
            // for EConnectionType.Ethernet and false for every other connection type.
            IIcc4CPwmInterceptorController deviceController = Resolver.Resolve<IIcc4CPwmInterceptorController>(new ResolverOverride[]
            {
                new ParameterOverride("electronicsType", electronicProperties),
                new ParameterOverride("isEthernetConnection", connectionType == EConnectionType.Ethernet)
            });
            // The cast throws InvalidCastException unless the resolved object also implements
            // IIcc4CPwmDeviceController.
            ProductControllersHolder.Register(id, (IIcc4CPwmDeviceController)deviceController);
            return deviceController;
        }

        public ISpecificDeviceController Get(EntityId electronicId)
        {
            return ProductControllersHolder.Get(electronicId);
        }

        public void UnregisterAll()
        {
            ProductControllersHolder.UnregisterAll();
        }

        public void Unregister(EntityId electronicId)
        {
            ProductControllersHolder.Unregister(electronicId);
        }
    }
}
