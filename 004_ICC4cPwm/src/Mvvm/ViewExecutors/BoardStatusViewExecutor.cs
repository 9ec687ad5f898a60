using System.Threading.Tasks;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models;
using Unity;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GeneralModuleUi.Resources;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    public class BoardStatusViewExecutor : AbstractPeriodicModelUpdateWidgetViewExecutor<BoardStatusModel>,
        IBoardStatusViewExecutor
    {
        [Dependency]
		public IIcc4CPwmDeviceControllerHolder ControllerHolder { private get; set; }

        /// <summary>
        /// Passing 1000 to the base sets the interval of PeriodicUpdateModel, so the board readings
        /// refresh about once per second.
        /// </summary>
        public BoardStatusViewExecutor() : base(1000)
        {
        }

        /// <summary>
        /// Parent class constructor
        /// </summary>
        public override void PostConstructor()
        {
	        // All readings start at zero, so the view shows zeros until the first periodic update
	        // or an explicit read.
	        Model = new BoardStatusModel(
		        new[]
                {
		            new ActionButtonContextMenuItem(Localization.MenuItems_ReadValuesFromDevice, EActionItemId.ReadValuesFromDevice),
	            }, 0f, 0f, 0f, 0f, 0);
		}

        /// <summary>
        /// Executes the menu item action. If the action item is readValuesFromDevice, reads all values
        /// from the device.
        /// </summary>
        /// <param name="actionItemId">The action item id.</param>
        public override void ExecuteMenuItem(int actionItemId)
        {
	        switch (actionItemId)
	        {
		        case EActionItemId.ReadValuesFromDevice:
			        // The call is not awaited, so the menu handler returns before the device read
			        // finishes and exceptions from it are not observed here.
			        ReadNotPeriodicValues();
			        break;
	        }
        }

        /// <summary>
        /// Sets the front end voltage in state.
        /// </summary>
        /// <param name="frontEndVoltage">The front end voltage.</param>
		public void SetFrontEndVoltageInState(float frontEndVoltage)
        {
            Model.FrontEndVoltage = frontEndVoltage;
			// The flag is raised only for the length of the propagation, so views see it only in
			// this push; any other propagation, such as the periodic one, carries it as false.
			Model.IsEditingSlidersEnabled = true;
			PropagateModelChange(Model);
            Model.IsEditingSlidersEnabled = false;
        }

        /// <summary>
        /// Reads the front end voltage, Device Detect Ch0, Ch1, Ch2, Ch3 (overrided).
        /// </summary>
        /// <returns></returns>
        public async Task ReadNotPeriodicValues()
        {
	        var device = ControllerHolder.GetController(WidgetId.ElectronicId);
		    // The device calls run off the UI thread; the model fields are assigned after each
		    // await, back on the caller's context.
		    Model.FrontEndVoltage = await Task.Run(() => device.GetFrontEndVoltage());
	        var deviceDetects = await Task.Run(() => device.GetDeviceDetectOverrideVirtualSwitches());
	        // Four channels are assumed; an array shorter than four entries throws here, before
	        // any propagation.
	        Model.DeviceDetectCh0 = deviceDetects[0];
	        Model.DeviceDetectCh1 = deviceDetects[1];
	        Model.DeviceDetectCh2 = deviceDetects[2];
	        Model.DeviceDetectCh3 = deviceDetects[3];
			Model.IsEditingSlidersEnabled = true;
	        PropagateModelChange(Model);
	        Model.IsEditingSlidersEnabled = false;
        }

        /// <summary>
        /// Sets the device detect override.
        /// </summary>
        /// <param name="deviceDetectCh0">Device detect channel 0</param>
        /// <param name="deviceDetectCh1">Device detect channel 1</param>
        /// <param name="deviceDetectCh2">Device detect channel 2</param>
        /// <param name="deviceDetectCh3">Device detect channel 3</param>
		public void SetDeviceDetectOverride(bool deviceDetectCh0, bool deviceDetectCh1, bool deviceDetectCh2, bool deviceDetectCh3)
        {
            var device = ControllerHolder.GetController(WidgetId.ElectronicId);
            // Only the device is written here; the model keeps its old flags until
            // ReadNotPeriodicValues runs again.
            device.SetDeviceDetectOverrideVirtualSwitches(deviceDetectCh0, deviceDetectCh1, deviceDetectCh2, deviceDetectCh3);
        }

        /// <summary>
        /// Sets the front end voltage in device.
        /// </summary>
        /// <param name="frontEndVoltage">The front end voltage.</param>
		public async Task SetFrontEndVoltageInDevice(float frontEndVoltage, bool isValid)
        {
            // Invalid input is dropped without any message, and neither the device nor the model
            // changes.
            if(!isValid) return;
            var device = ControllerHolder.GetController(WidgetId.ElectronicId);
            await Task.Run(() =>
            {
                device.SetFrontEndVoltage(frontEndVoltage);
            });
            
            // The model is updated only after the device write returns, so a throwing write leaves
            // the displayed voltage unchanged.
            Model.FrontEndVoltage = frontEndVoltage;
			Model.IsEditingSlidersEnabled = true;
			PropagateModelChange(Model);
            Model.IsEditingSlidersEnabled = false;
        }

        /// <summary>
        /// Overrides the periodic update model.
        /// </summary>
        protected override void PeriodicUpdateModel()
        {
	        var device = ControllerHolder.GetController(WidgetId.ElectronicId);
	        // Runs synchronously on each timer tick; the front-end voltage set point is not
	        // refreshed here, only the measured readings.
	        var inputOutputCurrentAndVoltage = device.GetBoardInputOutputCurrentAndVoltage();
	        Model.ReadingInputVoltage = inputOutputCurrentAndVoltage.InputVoltage;
	        Model.ReadingInputCurrent = inputOutputCurrentAndVoltage.InputCurrent;
	        Model.ReadingFeVoltage = inputOutputCurrentAndVoltage.FeVoltage;
			Model.McuLoad = device.GetMcuLoad();
			PropagateModelChange(Model);
		}
	}
}
