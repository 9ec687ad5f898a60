/*
 * Binds the input conditioning core system to the offset-and-scale view model and view from the
 * Lenses namespace, with a localized label.
 */
using GeneralModuleUi.Device;
using ICC_4c_Pwm.Mvvm.ViewModels.Lenses;
using ICC_4c_Pwm.Mvvm.Views.Lenses;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Systems;

namespace ICC_4c_Pwm.Device.Systems
{
    public class InputConditioningUiDeviceSystem :
        AbstractUiModuleDeviceSystem<InputConditioningDeviceSystem, InputConditioningOffsetAndScaleViewModel, InputConditioningOffsetAndScaleView>
    {
        public override string Label => Localization.SystemName_InputConditioning;
    }
}
