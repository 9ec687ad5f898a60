/*
 * Builds a face-detection setup controller from the device controllers supplied for one setup and
 * registers it in the controller holder under the setup id. Resolve picks the Gardasoft driver,
 * ElE4 and MrE2 controllers by type. It then gathers cameras, preferring basic cameras and falling
 * back to GenICam ones only when no basic camera is present. The container resolves the
 * intercepted controller with these devices passed as named parameter overrides. Unregister
 * removes the holder entry.
 */
using System.Collections.Generic;
using System.Linq;
using BasicCameraModuleSdk.Device;
using ElE4ModuleSdk.Device;
using FaceDetectionSetup.Device;
using FaceDetectionSetup.Holders;
using GardasoftDriverModuleSdk.Device;
using GeneralAutofocusSetup.Device;
using GeneralModuleUi.Holders;
using GenICamModuleSdk.Device;
using MrE2ModuleSdk.Device;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using CylaTo.Module;
using Unity;
using Unity.Resolution;

namespace FaceDetectionSetup.Module
{
    public class FaceDetectionSetupResolver : ISetupControllerResolver
    {
        [Dependency]
        public IContextResolver Resolver { private get; set; }

        [Dependency]
        public IFaceDetectionSetupControllerHolder ControllerHolder { private get; set; }

        [Dependency]
        public IRequiredElectronicsHolder RequiredElectronicsHolder { private get; set; }

        public void Resolve( EntityId setupId, ElectronicProperties electronicType, List<EntityId> requiredElectronicsIds, params ISpecificDeviceController[] controllerList)
        {
            // SingleOrDefault yields null when no controller of the type is present, and throws if
            // more than one is.
            var autofocusController = controllerList.SingleOrDefault(controller => controller is IGardasoftDriverDeviceController) as IGardasoftDriverDeviceController;
            var el14controller = controllerList.SingleOrDefault(controller => controller is IElE4DeviceController) as IElE4DeviceController;
            var mrE2Controller = controllerList.SingleOrDefault(controller => controller is IMrE2ForMr15Dash30DeviceController) as IMrE2ForMr15Dash30DeviceController;
            var cameraList = controllerList.Where(controller => controller is IBasicCameraDeviceController).ToList();
            // True means the cameras are basic cameras; false means GenICam cameras.
            var cameraType = true;
            if ( cameraList.Count == 0 )
            {
                cameraList = controllerList.Where(controller => controller is IGenICamDeviceController).ToList();
                cameraType = false;
            }

            IFaceDetectionSetupController controller;
            if (cameraType )
            {
                // cameraList[0] becomes the wide camera and cameraList[1] the mirror camera, so at
                // least two cameras are required; with fewer, indexing throws before any
                // controller is built.
                controller = Resolver.Resolve<IFaceDetectionSetupInterceptorController>(
                    new ParameterOverride("electronicsType", electronicType),
                    new ParameterOverride("lensDriver", new GeneralSetupLensDriver(autofocusController, el14controller, null)),
                    new ParameterOverride("mrE2Controller", mrE2Controller),
                    new ParameterOverride("wideCamera", new FaceDetectionCamera(cameraList[0] as IBasicCameraDeviceController,null)),
                    new ParameterOverride("mirrorCamera",new FaceDetectionCamera(cameraList[1] as IBasicCameraDeviceController,null)));
            }
            else
            {
                controller = Resolver.Resolve<IFaceDetectionSetupInterceptorController>(
                    new ParameterOverride("electronicsType", electronicType),
                    new ParameterOverride("lensDriver", new GeneralSetupLensDriver(autofocusController, el14controller, null)),
                    new ParameterOverride("mrE2Controller", mrE2Controller),
                    new ParameterOverride("wideCamera", new FaceDetectionCamera(null, cameraList[0] as IGenICamDeviceController)),
                    new ParameterOverride("mirrorCamera",new FaceDetectionCamera(null, cameraList[1] as IGenICamDeviceController)));
            }
            // The controller is keyed by setup id, but the required electronics holder keeps only
            // the most recently stored list.
            ControllerHolder.Register(setupId, controller);
            RequiredElectronicsHolder.StoreRequiredElectronics(requiredElectronicsIds);
        }

        /// <summary>
        /// Takes the same id that Resolve registered under.
        /// </summary>
        public void Unregister( EntityId electronicId )
        {
            ControllerHolder.Unregister(electronicId);
        }
    
    }
}
