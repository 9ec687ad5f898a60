using System.Linq;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models;
using Unity;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    public class ChannelStatusViewExecutor : AbstractPeriodicModelUpdateWidgetViewExecutor<ChannelStatusModel>,
        IChannelStatusViewExecutor
    {
        [Dependency]
		public IIcc4CPwmDeviceControllerHolder ControllerHolder { private get; set; }

        /// <summary>
        /// The channel currents and voltages are polled once per second.
        /// </summary>
        public ChannelStatusViewExecutor() : base(1000)
        {
        }

        /// <summary>
        /// Parent class constructor
        /// </summary>
        public override void PostConstructor() {
	        // Starts with no menu items, empty reading arrays and both voltage and current display
	        // toggles on.
	        Model = new ChannelStatusModel(new ActionButtonContextMenuItem[] { }, new float[] { }, new float[] { }, true, true);
		}

        /// <summary>
        /// Sets the is voltage checked.
        /// </summary>
        /// <param name="value">The new toggle is checked value.</param>
        public void SetIsVoltageChecked(bool value)
        {
            Model.IsVoltageChecked = value;
            PropagateModelChange(Model);
            return;
        }

        /// <summary>
        /// Sets the is current checked.
        /// </summary>
        /// <param name="value">The new toggle is checked value.</param>
		public void SetIsCurrentChecked(bool value)
        {
            Model.IsCurrentChecked = value;
            PropagateModelChange(Model);
            return;
        }
        
        /// <summary>
        /// Overrides the periodic update model.
        /// </summary>
        protected override void PeriodicUpdateModel()
        {
	        var device = ControllerHolder.GetController(WidgetId.ElectronicId);
            var currentVoltageValues = device.GetChannelsIoutVout();

            // Output currents are multiplied by 1000 for display, e.g. 0.25 becomes 250; this
            // matches amperes shown as milliamperes.
            Model.Currents = currentVoltageValues.Iout.Select(val => val * 1000).ToArray();
            // Voltages are passed through unscaled, and the array reference is used directly.
            Model.Voltages = currentVoltageValues.Vout;
            PropagateModelChange(Model);
		}
	}
}
