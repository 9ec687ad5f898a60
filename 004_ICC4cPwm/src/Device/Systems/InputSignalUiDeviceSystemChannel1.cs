/*
 * Input-signal UI system for the first input. The abstract base reads Channel, here Ch1, when it
 * resolves the view model, so the view model is built for that input. The label is a localized
 * channel-specific name.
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
    public class InputSignalUiDeviceSystemChannel1 : AbstractInputSignalUiDeviceSystem<InputSignalDeviceSystemChannel1>
    {
        public override string Label => Localization.SystemName_InputSignalChannel1;
        protected override EIcc4CInputSystemChannel Channel => EIcc4CInputSystemChannel.Ch1;
    }
}
