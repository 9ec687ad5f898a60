/*
 * Binds the board output temperature sensor core system to its own view model and the shared
 * TemperatureSensorView, with a localized label.
 */
using GeneralModuleUi.Device;
using ICC_4c_Pwm.Mvvm.ViewModels;
using ICC_4c_Pwm.Mvvm.Views;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Systems;

namespace ICC_4c_Pwm.Device.Systems
{
    public class BoardOutputTemperatureSensorUiDeviceSystem :
        AbstractUiModuleDeviceSystem<BoardOutputTemperatureSensorDeviceSystem, BoardOutputTemperatureSensorViewModel, TemperatureSensorView>
    {
        public override string Label => Localization.SystemName_BoardOuptutTemperatureSensor;
    }
}
