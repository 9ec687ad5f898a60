/*
 * Single-system variant of the input-signal UI. It does not use the per-channel abstract base and
 * inherits the generic base directly, so it sets its channel inside ResolveViewModel.
 */
using GeneralModuleUi.Device;
using ICC_4c_Pwm.Mvvm.ViewModels.Lenses;
using ICC_4c_Pwm.Mvvm.Views.Lenses;
using ICC_4c_Pwm.Resources;
using ICC_4c_Pwm.Utils;
using ICC4cPwmSdk.Device.Systems;
using ICC4cPwmSdk.Dtos;
using Unity.Interception.InterceptionBehaviors;
using Unity.Resolution;

namespace ICC_4c_Pwm.Device.Systems
{
    public class InputSignalUiDeviceSystem : AbstractUiModuleDeviceSystem<InputSignalDeviceSystem, 
        InputSignalViewModel, InputSignalView>
    {
        public override string Label => Localization.SystemName_InputSignal;


        /// <summary>
        /// Replaces the base's default resolution, passing Ch1 through the named
        /// constructor-parameter override so the view model is bound to the first input.
        /// </summary>
        protected override InputSignalViewModel ResolveViewModel()
        {
            return ContextResolver.Resolve<InputSignalViewModel>(new ParameterOverride(Icc4cPwmModuleConstants.ParameterNameChannel, EIcc4CInputSystemChannel.Ch1));
        }
    }
}
