/*
 * Calls CleanUpDevice on the controller of every electronic known to the product manager. Services
 * are taken from the static IoC container instead of being injected, so the class works when
 * created with new. OnApplicationExitCleanUp has an event-handler signature so it can be attached
 * to an exit event.
 */
using System;
using EvmeVo.Services;
using OptoProductModuleApi.Device;
using Unity;

namespace BelnoVia.Services
{
    /// <summary>
    /// Manager for handling things that need to happen when closing the software.
    /// </summary>
    public class ExitCleanUpManager
    {
        public void CleanUpDevices()
        {
            var contextResolver = EvmeVo.Services.ApplicationCoreLoader.IoCContainer.Resolve<IPlatformContextResolver>();
            var productManager = EvmeVo.Services.ApplicationCoreLoader.IoCContainer.Resolve<IProductManager>();

            foreach (var device in productManager.GetAllElectronics())
            {
                // The controller resolver is looked up by the device's type, then the controller
                // by the device's Id.
                contextResolver.Resolve<IDeviceControllerResolver>(device.Properties.Type).Get(device.Id).CleanUpDevice();
            }
        }

        public void OnApplicationExitCleanUp(object sender, EventArgs e)
        {
            CleanUpDevices();
        }
    }
}
