// Stand-in for the plug-in module of the GenICam cameras ("GenICamCamera" electronics), which the
// program loads from its Modules folder: it makes and holds the SDK stand-in's simulated controller
// for each one connected. Written from the core's calls.
using System.ComponentModel.Composition;
using CylaTo.Module;
using GeneralModuleCore.Device;
using GenICamModuleSdk.Device;
using OptoProductModuleApi.Device;
using Unity;

namespace GenICamModule
{
    [Export(typeof(IModuleRegistrar))]
    [ExportMetadata("Id", "GenICamCamera")]
    [ExportMetadata("Version", 1)]
    public class GenICamModuleRegistrar : IModuleRegistrar
    {
        public string Id => "GenICamCamera";

        public void Register(UnityContainer container, bool isDevelopment) =>
            container.RegisterInstance<IDeviceControllerResolver>(new SimulatedDeviceControllerResolver<GenICamDeviceController>());
    }
}
