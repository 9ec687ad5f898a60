/*
 * Base executor for a temperature sensor widget. The base class polls the device periodically and
 * is constructed with 2000, while subclasses supply the device reads and writes for temperature
 * and threshold. Menu actions and the public threshold methods change the shared Model and push it
 * with PropagateModelChange after setting IsNotPeriodicUpdate to true. The periodic poll sets that
 * flag to false, so listeners can tell user-driven updates from polling ones.
 */
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models;
using Unity;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    public abstract class AbstractTemperatureSensorViewExecutor<TModel> : AbstractPeriodicModelUpdateWidgetViewExecutor<TModel>
        where TModel : TemperatureSensorModel
    {
        [Dependency]
        public IIcc4CPwmDeviceControllerHolder ControllerHolder { protected get; set; }

        protected AbstractTemperatureSensorViewExecutor() : base(2000)
        {
        }

        public override void ExecuteMenuItem(int actionItemId)
        {
            // The read item reads the threshold, the settings item toggles settings; other ids are
            // ignored.
            switch (actionItemId)
            {
                case EActionItemId.ReadValuesFromDevice:
                    GetTemperatureThreshold();
                    break;
                case EActionItemId.OpenSettings:
                    OpenSettings();
                    break;
            }
        }

        private void OpenSettings()
        {
            // Flips rather than sets, so the same menu item both opens and closes the settings
            // panel.
            Model.IsSettingsOpen = !Model.IsSettingsOpen;
            Model.IsNotPeriodicUpdate = true;
            PropagateModelChange(Model);
        }

        protected abstract float GetTemperatureThresholdFromDevice();

        public void GetTemperatureThreshold()
        {
            float temperatureThreshold = GetTemperatureThresholdFromDevice();

            Model.IsNotPeriodicUpdate = true;
            Model.TemperatureThreshold = temperatureThreshold;
            PropagateModelChange(Model);
        }

        protected abstract void SetTemperatureThresholdOnDevice(double temperatureThreshold);

        public void SetTemperatureThreshold(double temperatureThreshold)
        {
            // The device is written before the model changes, so if the write throws, the model
            // still holds the old threshold.
            SetTemperatureThresholdOnDevice(temperatureThreshold);
            
            Model.IsNotPeriodicUpdate = true;
            Model.TemperatureThreshold = temperatureThreshold;
            // Toggles the panel, so saving from an open settings panel closes it again.
            Model.IsSettingsOpen = !Model.IsSettingsOpen;
            PropagateModelChange(Model);
        }

        protected abstract float GetTemperatureFromDevice();

        protected override void PeriodicUpdateModel()
        {
            float temperature = GetTemperatureFromDevice();

            Model.IsNotPeriodicUpdate = false;
            Model.Temperature = temperature;
            // Rounds to three decimals before propagating; for example, 23.45678 becomes 23.457.
            Model.Temperature = System.Math.Round(Model.Temperature, 3);
            PropagateModelChange(Model);
        }
    }
}
