/*
 * Binds the shared temperature-sensor widget logic to the board's output temperature sensor. The
 * three overrides read the threshold, write the threshold and read the current temperature, each
 * through the controller fetched by this widget's electronic id. PostConstructor builds the model
 * with read-from-device and open-settings menu actions.
 */
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Resources;
using GeneralModuleUi.Mvvm.Module.Model;
using Unity;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    public class BoardOutputTemperatureSensorViewExecutor : AbstractTemperatureSensorViewExecutor<TemperatureSensorModel>, IBoardOutputTemperatureSensorViewExecutor
    {
        public override void PostConstructor()
        {
            ActionButtonContextMenuItem[] actionButtonContextMenuItems = new[]
            {
                new ActionButtonContextMenuItem(GeneralModuleUi.Resources.Localization.MenuItems_ReadValuesFromDevice, EActionItemId.ReadValuesFromDevice),
                new ActionButtonContextMenuItem(Localization.MenuItems_OpenSettings, EActionItemId.OpenSettings)
            };

            Model = new TemperatureSensorModel(actionButtonContextMenuItems, 0, 80, false, false);
        }

        protected override float GetTemperatureThresholdFromDevice()
        {
            return ControllerHolder.GetController(WidgetId.ElectronicId).GetBoardOutputTemperatureThreshold();
        }

        protected override void SetTemperatureThresholdOnDevice(double temperatureThreshold)
        {
            // The threshold is narrowed from double to float before it is written to the device.
            ControllerHolder.GetController(WidgetId.ElectronicId).SetBoardOutputTemperatureThreshold((float)temperatureThreshold);
        }

        protected override float GetTemperatureFromDevice()
        {
            return ControllerHolder.GetController(WidgetId.ElectronicId).ReadBoardOutputTemperature();
        }
    }
}
