/*
 * Builds a plain controller from the same three arguments and forwards its lens driver and camera
 * controller, giving the registrar an interface-typed class that it can wrap in an interception
 * proxy.
 */
using GeneralAutofocusSetup.Device;
using GenICamModuleSdk.Device;
using OptoProductModuleApi.Dtos;

namespace GenICamGardasoftSetup.Module {

    public class GenICamGardasoftInterceptorController : IGenICamGardasoftInterceptorController {

        private IGenICamGardasoftController _sourceController;
        public GenICamGardasoftInterceptorController(ElectronicProperties electronicsType, IGeneralSetupLensDriver lensDriver, IGenICamDeviceController genICamController) {
            _sourceController = new GenICamGardasoftController(electronicsType, lensDriver, genICamController);
        }

        public IGeneralSetupLensDriver LensDriver => _sourceController.LensDriver;

        public IGenICamDeviceController GenICamController => _sourceController.GenICamController;
    }
}
