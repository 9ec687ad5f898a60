/*
 * Immutable holder that bundles an electronics type with a lens driver and a camera controller;
 * the constructor stores its three arguments and the getter-only properties return them unchanged.
 */
using GeneralAutofocusSetup.Device;
using GenICamModuleSdk.Device;
using OptoProductModuleApi.Dtos;

namespace GenICamGardasoftSetup.Module {
    public class GenICamGardasoftController : IGenICamGardasoftController {
        public ElectronicProperties ElectronicsType { get; }

        public GenICamGardasoftController(ElectronicProperties electronicsType, IGeneralSetupLensDriver lensDriver, IGenICamDeviceController genICamController) {
            ElectronicsType = electronicsType;
            LensDriver = lensDriver;
            GenICamController = genICamController;
        }

        public IGeneralSetupLensDriver LensDriver { get; }
        public IGenICamDeviceController GenICamController { get; }
    }
}
