// Stand-in for the plug-in module of the MR-E-2 mirror boards ("MR-E-2" electronics), which the
// program loads from its Modules folder: it makes and holds the SDK stand-in's simulated controller
// for each one connected. Written from the core's calls.
using System.ComponentModel.Composition;
using CylaTo.Module;
using GeneralModuleCore.Device;
using MrE2ModuleSdk.Device;
using OptoProductModuleApi.Device;
using Unity;

namespace MrE2Module
{
    [Export(typeof(IModuleRegistrar))]
    [ExportMetadata("Id", "MR-E-2")]
    [ExportMetadata("Version", 1)]
    public class MrE2ModuleRegistrar : IModuleRegistrar
    {
        public string Id => "MR-E-2";

        public void Register(UnityContainer container, bool isDevelopment) =>
            container.RegisterInstance<IDeviceControllerResolver>(new SimulatedDeviceControllerResolver<MrE2ForMr15Dash30DeviceController>());
    }
}
