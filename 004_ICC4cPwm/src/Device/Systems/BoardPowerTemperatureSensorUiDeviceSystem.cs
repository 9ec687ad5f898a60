/*
 * Binds the board power temperature sensor core system to its own view model and the shared
 * TemperatureSensorView, with a localized label.
 */
using GeneralModuleUi.Device;
using ICC_4c_Pwm.Mvvm.ViewModels;
using ICC_4c_Pwm.Mvvm.Views;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Systems;

namespace ICC_4c_Pwm.Device.Systems
{
    public class BoardPowerTemperatureSensorUiDeviceSystem : AbstractUiModuleDeviceSystem<BoardPowerTemperatureSensorDeviceSystem, BoardPowerTemperatureSensorViewModel, TemperatureSensorView>
    {
        public override string Label => Localization.SystemName_BoardPowerTemperatureSensor;
    }
}
