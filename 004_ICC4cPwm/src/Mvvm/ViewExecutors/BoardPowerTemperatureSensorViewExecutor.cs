using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Resources;
using GeneralModuleUi.Resources;
using GeneralModuleUi.Mvvm.Module.Model;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
	/// <summary>
	/// Widget for the board power-supply temperature; all device access goes through the controller
	/// registered under the widget's electronic id.
	/// </summary>
	public class BoardPowerTemperatureSensorViewExecutor : AbstractTemperatureSensorViewExecutor<TemperatureSensorModel>,
		IBoardPowerTemperatureSensorViewExecutor
    {
        /// <summary>
        /// Parent class constructor
        /// </summary>
        public override void PostConstructor()
        {
	        // The model starts with 0 as the lower and 80 as the upper numeric bound; the meaning
	        // of the two trailing flags comes from the model's constructor.
	        Model = new TemperatureSensorModel(
		        new[]
                {
		            new ActionButtonContextMenuItem(GeneralModuleUi.Resources.Localization.MenuItems_ReadValuesFromDevice, EActionItemId.ReadValuesFromDevice),
		            new ActionButtonContextMenuItem(ICC_4c_Pwm.Resources.Localization.MenuItems_OpenSettings, EActionItemId.OpenSettings),
	            }, 0d, 80d, false, false);
		}
        
        /// <summary>
        /// Gets the temperature threshold from the board's power supply.
        /// </summary>
        /// <returns>The temperature threshold.</returns>
        protected override float GetTemperatureThresholdFromDevice()
		{
			var device = ControllerHolder.GetController(WidgetId.ElectronicId);
			return device.GetBoardPowerTemperatureThreshold();
		}

        /// <summary>
        /// Sets the temperature threshold on the board's power supply.
        /// </summary>
        /// <param name="temperatureThreshold">The temperature threshold value to be set.</param>
        protected override void SetTemperatureThresholdOnDevice(double temperatureThreshold)
		{
			var device = ControllerHolder.GetController(WidgetId.ElectronicId);
			// The threshold is narrowed from double to float here, so digits beyond float
			// precision are lost before the value reaches the board.
			device.SetBoardPowerTemperatureThreshold((float)temperatureThreshold);
		}

        /// <summary>
        /// Reads the temperature from the board's power supply.
        /// </summary>
        /// <returns>The temperature.</returns>
        protected override float GetTemperatureFromDevice()
        {
            // This runs on every read, so a replaced controller in the holder is picked up without
            // rebuilding the widget.
            var device = ControllerHolder.GetController(WidgetId.ElectronicId); 
			return device.ReadBoardPowerTemperature();
		}
	}
}
