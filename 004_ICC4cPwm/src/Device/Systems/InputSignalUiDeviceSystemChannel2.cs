/*
 * Input-signal UI system for the second input. The abstract base reads Channel, here Ch2, when it
 * resolves the view model, so this system's view model is built for that input, with a
 * channel-specific localized label.
 */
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
    public class InputSignalUiDeviceSystemChannel2 :  AbstractInputSignalUiDeviceSystem<InputSignalDeviceSystemChannel2>
    {
        public override string Label => Localization.SystemName_InputSignalChannel2;
        protected override EIcc4CInputSystemChannel Channel => EIcc4CInputSystemChannel.Ch2;
    }
}
