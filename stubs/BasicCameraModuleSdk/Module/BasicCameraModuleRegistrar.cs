// Stand-in for the plug-in module of the basic (USB video) cameras ("BasicCamera" electronics),
// which the program loads from its Modules folder: it makes and holds the SDK stand-in's simulated
// controller for each one connected. Written from the core's calls.
using System.ComponentModel.Composition;
using CylaTo.Module;
using GeneralModuleCore.Device;
using BasicCameraModuleSdk.Device;
using OptoProductModuleApi.Device;
using Unity;

namespace BasicCameraModule
{
    [Export(typeof(IModuleRegistrar))]
    [ExportMetadata("Id", "BasicCamera")]
    [ExportMetadata("Version", 1)]
    public class BasicCameraModuleRegistrar : IModuleRegistrar
    {
        public string Id => "BasicCamera";

        public void Register(UnityContainer container, bool isDevelopment) =>
            container.RegisterInstance<IDeviceControllerResolver>(new SimulatedDeviceControllerResolver<BasicCameraDeviceController>());
    }
}
