/*
 * Binds the lens EEPROM read/write core system to its view model and the EepromReadWriteView from
 * the general lenses module, with a localized label.
 */
using GeneralLensesModule.Mvvm.Views;
using GeneralModuleUi.Device;
using ICC_4c_Pwm.Mvvm.ViewModels;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Systems;

namespace ICC_4c_Pwm.Device.Systems
{
    public class LensEepromReadWriteUiDeviceSystem :
        AbstractUiModuleDeviceSystem<LensEepromReadWriteDeviceSystem, LensEepromReadWriteViewModel, EepromReadWriteView>
    {
        public override string Label => Localization.SystemName_EepromReadWrite;
    }
}
