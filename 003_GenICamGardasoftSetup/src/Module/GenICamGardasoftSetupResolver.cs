/*
 * Builds one interceptor controller per setup from the device controllers passed in, registers it
 * in the controller holder and records the required electronics ids. Resolve picks each device
 * type out of the controller list. It then has the context resolver build the interceptor with
 * those devices as named constructor arguments, and stores it under the setup id. Unregister
 * removes an entry by id.
 */
using System.Collections.Generic;
using System.Linq;
using ElE4ModuleSdk.Device;
using GardasoftDriverModuleSdk.Device;
using GeneralAutofocusSetup.Device;
using GeneralModuleUi.Holders;
using GenICamGardasoftSetup.Holders;
using GenICamModuleSdk.Device;
using ICC4cPwmSdk.Device;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using CylaTo.Module;
using Unity;
using Unity.Resolution;

namespace GenICamGardasoftSetup.Module
{
    public class GenICamGardasoftSetupResolver : ISetupControllerResolver
    {
        [Dependency]
        public IContextResolver Resolver { private get; set; }

        [Dependency]
        public IGenICamGardasoftSetupControllerHolder ControllerHolder { private get; set; }

        [Dependency]
        public IRequiredElectronicsHolder RequiredElectronicsHolder { private get; set;}
        
        /// <inheritdoc/>
        public void Resolve(EntityId setupId, ElectronicProperties selectedElectronicType,
            List<EntityId> requiredElectronicsIds, params ISpecificDeviceController[] controllerList)
        {
            // SingleOrDefault yields null when no controller of that type is passed and throws
            // when two are passed, so each device type may appear at most once.
            var lensDriverController = controllerList.SingleOrDefault(controller => controller is IGardasoftDriverDeviceController) as IGardasoftDriverDeviceController;
            var pwmController = controllerList.SingleOrDefault(controller => controller is IIcc4CPwmDeviceController) as IIcc4CPwmDeviceController;
            var diCoController = controllerList.SingleOrDefault(controller => controller is IElE4DeviceController) as IElE4DeviceController;
            var genICamCameraController = controllerList.SingleOrDefault(controller => controller is IGenICamDeviceController) as IGenICamDeviceController;

            // Unity matches ParameterOverride names against the interceptor's constructor
            // parameter names. The lens driver wraps the Gardasoft, ElE4 and PWM controllers, and
            // any of them may be null here.
            var interceptorController = Resolver.Resolve<IGenICamGardasoftInterceptorController>(
                new ParameterOverride("electronicsType", selectedElectronicType),
                new ParameterOverride("lensDriver", new GeneralSetupLensDriver(lensDriverController, diCoController, pwmController)),
                new ParameterOverride("genICamController", genICamCameraController)
            );

            ControllerHolder.Register(setupId, interceptorController);
            // Replaces any previously stored list, so only the ids from the latest Resolve call
            // are kept.
            RequiredElectronicsHolder.StoreRequiredElectronics(requiredElectronicsIds);
        }

        /// <inheritdoc/>
        public void Unregister(EntityId electronicId)
        {
            ControllerHolder.Unregister(electronicId);
        }
    }
}
