/*
 * Binds the XPR input signal core system to its view model and the actuators module's
 * InputSystemView, labelled with the localized waveform-input name.
 */
using GeneralModuleUi.Device;
using GeneralXprActuatorsModule.Mvvm.Views;
using ICC_4c_Pwm.Mvvm.ViewModels;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Systems;

namespace ICC_4c_Pwm.Device.Systems
{
    public class XprInputSignalUiDeviceSystem :
        AbstractUiModuleDeviceSystem<XprInputSignalDeviceSystem, XprInputSignalViewModel, InputSystemView>
    {
        public override string Label => Localization.SystemName_WaveformInput;
    }
}
