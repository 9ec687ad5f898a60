/*
 * Binds the XPR EEPROM read/write core system to its view model and the actuators module's
 * EepromReadWriteView, using the same label as the lens version.
 */
using GeneralModuleUi.Device;
using GeneralXprActuatorsModule.Mvvm.Views;
using ICC_4c_Pwm.Mvvm.ViewModels;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Systems;

namespace ICC_4c_Pwm.Device.Systems
{
    public class XprEepromReadWriteUiDeviceSystem :
        AbstractUiModuleDeviceSystem<XprEepromReadWriteDeviceSystem, XprEepromReadWriteViewModel, EepromReadWriteView>
    {
        public override string Label => Localization.SystemName_EepromReadWrite;
    }
}
