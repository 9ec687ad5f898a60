// Stand-in for the plug-in module of the Gardasoft lens drivers ("Gardasoft-Driver" electronics),
// which the program loads from its Modules folder: it makes and holds the SDK stand-in's simulated
// controller for each one connected. Written from the core's calls.
using System.ComponentModel.Composition;
using CylaTo.Module;
using GeneralModuleCore.Device;
using GardasoftDriverModuleSdk.Device;
using OptoProductModuleApi.Device;
using Unity;

namespace GardasoftDriverModule
{
    [Export(typeof(IModuleRegistrar))]
    [ExportMetadata("Id", "Gardasoft-Driver")]
    [ExportMetadata("Version", 1)]
    public class GardasoftDriverModuleRegistrar : IModuleRegistrar
    {
        public string Id => "Gardasoft-Driver";

        public void Register(UnityContainer container, bool isDevelopment) =>
            container.RegisterInstance<IDeviceControllerResolver>(new SimulatedDeviceControllerResolver<GardasoftDriverDeviceController>());
    }
}
