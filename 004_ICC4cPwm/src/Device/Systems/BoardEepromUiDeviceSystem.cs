/*
 * Binds the board EEPROM core system to its view model and view through the generic UI system
 * base, with a localized label.
 */
using GeneralModuleUi.Device;
using ICC_4c_Pwm.Mvvm.ViewModels;
using ICC_4c_Pwm.Mvvm.Views;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Systems;

namespace ICC_4c_Pwm.Device.Systems
{
    public class BoardEepromUiDeviceSystem :
        AbstractUiModuleDeviceSystem<BoardEepromDeviceSystem, BoardEepromViewModel, BoardEepromView>
    {
        public override string Label => Localization.SystemName_BoardEeprom;
    }
}
