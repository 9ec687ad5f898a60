/*
 * Holds the temperature sensor widget's current temperature, its threshold, whether the settings
 * panel is open and the IsNotPeriodicUpdate flag. The constructor sets all four and passes the
 * action list to the base widget model.
 */
using GeneralModuleUi.Mvvm.Module.Model;

namespace ICC_4c_Pwm.Mvvm.Models
{
    public class TemperatureSensorModel : AbstractWidgetModel
    {
        public TemperatureSensorModel(ActionButtonContextMenuItem[] actionList, double temperature,
            double temperatureThreshold, bool isSettingsOpen, bool isNotPeriodicUpdate) : base(actionList)
        {
            Temperature = temperature;
            TemperatureThreshold = temperatureThreshold;
            IsSettingsOpen = isSettingsOpen;
            IsNotPeriodicUpdate = isNotPeriodicUpdate;
        }

        public double Temperature { get; set; }

        public double TemperatureThreshold { get; set; }

        public bool IsSettingsOpen { get; set; }

        public bool IsNotPeriodicUpdate { get; set; }
    }
}
