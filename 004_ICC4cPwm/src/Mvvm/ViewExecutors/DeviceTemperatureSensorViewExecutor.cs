using ICC_4c_Pwm.Mvvm.Models;
using System.Linq;
using ICC_4c_Pwm.Resources;
using GeneralModuleUi.Resources;
using GeneralModuleUi.Mvvm.Module.Model;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
	/// <summary>
	/// Widget for the lens device temperature, always taken from the first channel of the product.
	/// </summary>
	public class DeviceTemperatureSensorViewExecutor : AbstractTemperatureSensorViewExecutor<TemperatureSensorModel>,
		IDeviceTemperatureSensorViewExecutor
	{
        /// <summary>
        /// Parent class constructor
        /// </summary>
        public override void PostConstructor()
        {
	        Model = new TemperatureSensorModel(
		        new[]
		        {
			        new ActionButtonContextMenuItem(GeneralModuleUi.Resources.Localization.MenuItems_ReadValuesFromDevice, EActionItemId.ReadValuesFromDevice),
			        new ActionButtonContextMenuItem(ICC_4c_Pwm.Resources.Localization.MenuItems_OpenSettings, EActionItemId.OpenSettings),
		        }, 0d, 80d, false, false);
		}

        /// <summary>
        /// Gets the temperature threshold from the device.
        /// </summary>
        /// <returns>The temperature threshold.</returns>
        protected override float GetTemperatureThresholdFromDevice()
		{
			var device = ControllerHolder.GetController(WidgetId.ElectronicId);
			// First() throws when the product reports no channels, so threshold reads and writes
			// fail on an empty channel list.
			var channel = device.GetChannels(WidgetId.ProductProperties).First();
            return device.GetDeviceTemperatureThreshold(channel);
		}

        /// <summary>
        /// Sets the temperature threshold on device.
        /// </summary>
        /// <param name="temperatureThreshold">The temperature threshold value to be set.</param>
        protected override void SetTemperatureThresholdOnDevice(double temperatureThreshold)
        {
	        var device = ControllerHolder.GetController(WidgetId.ElectronicId);
	        var channel = device.GetChannels(WidgetId.ProductProperties).First();
	        // The threshold is narrowed from double to float before it is sent to the device.
	        device.SetDeviceTemperatureThreshold(channel, (float) temperatureThreshold);
        }

        /// <summary>
        /// Reads the temperature from the device.
        /// </summary>
        /// <returns>The temperature.</returns>
        protected override float GetTemperatureFromDevice()
        {
            var device = ControllerHolder.GetController(WidgetId.ElectronicId);
            // Unlike the threshold methods, FirstOrDefault is used here, so with no channels the
            // read is called with the default channel value instead of throwing.
            var channel = device.GetChannels(WidgetId.ProductProperties).FirstOrDefault();
		    return device.ReadDeviceTemperature(channel);
        }
	}
}
