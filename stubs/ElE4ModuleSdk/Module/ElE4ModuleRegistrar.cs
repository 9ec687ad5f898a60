// Stand-in for the plug-in module of the ElE4 lens drivers ("ElE4Driver" electronics), which the
// program loads from its Modules folder: it makes and holds the SDK stand-in's simulated controller
// for each one connected. Written from the core's calls.
using System.ComponentModel.Composition;
using CylaTo.Module;
using GeneralModuleCore.Device;
using ElE4ModuleSdk.Device;
using OptoProductModuleApi.Device;
using Unity;

namespace ElE4Module
{
    [Export(typeof(IModuleRegistrar))]
    [ExportMetadata("Id", "ElE4Driver")]
    [ExportMetadata("Version", 1)]
    public class ElE4ModuleRegistrar : IModuleRegistrar
    {
        public string Id => "ElE4Driver";

        public void Register(UnityContainer container, bool isDevelopment) =>
            container.RegisterInstance<IDeviceControllerResolver>(new SimulatedDeviceControllerResolver<ElE4DeviceController>());
    }
}
