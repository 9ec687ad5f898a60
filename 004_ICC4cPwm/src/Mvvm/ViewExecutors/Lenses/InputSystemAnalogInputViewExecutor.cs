/*
 * Shows the live analog-input reading of one lens channel and the unit it is expressed in, and
 * refreshes both from the device. Each device call resolves the controller from the widget's
 * electronic id and picks the channel by indexing that controller's channel list with Channel.
 * Results are written into the shared Model and then pushed to the view with PropagateModelChange.
 * The unit chosen in the view is stored in the model only and is not written to the device.
 */
using GeneralModuleUi.Mvvm.Module.Model;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC4cPwmSdk.Dtos;
using System;
using System.Threading.Tasks;
using Unity;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    public class InputSystemAnalogInputViewExecutor : AbstractChannelDependentWidgetViewExecutor<InputSystemAnalogInputModel>,
        IInputSystemAnalogInputViewExecutor
    {
        [Dependency]
        public IIcc4CPwmDeviceControllerHolder ControllerHolder { private get; set; }

        public override void PostConstructor()
        {
            Model = new InputSystemAnalogInputModel(new ActionButtonContextMenuItem[0], false, 0f, false);
        }

        public override void ExecuteMenuItem(int actionItemId)
        {
            // The refresh action is ignored while the lens type is unknown. The
            // returned task is not awaited, so the menu handler returns before the read finishes.
            if (actionItemId == EActionItemId.ReadValuesFromDevice && !Model.IsUnknownXpr)
            {
                GetValuesFromDevice();
            }
        }

        public async Task GetValuesFromDevice()
        {
            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            // Channel is cast to an index into the list returned for the product properties, so a
            // Channel outside that list makes the indexer throw before any read starts.
            var channel = controller.GetChannels(WidgetId.ProductProperties)[(int)Channel];
            // Both reads run at the same time on the thread pool, and each writes a different
            // model property. The unit is diopter when the control mode is hOpticParameter and
            // voltage for any other mode.
            await Task.WhenAll(
                Task.Run(() => Model.ReadingAnalogIn = controller.GetAnalogIn(channel)),
                Task.Run(() => Model.SelectedUnitType = controller.GetControlModeStageSystem(channel) == EIcc4cControlModeSystems.hOpticParameter ? EICC4cPwmUnitType.EICC4cPwmDiopter : EICC4cPwmUnitType.EICC4cPwmVoltage)
            );
            // The flag is true only while this propagation runs, so only listeners reached here
            // see range changes allowed.
            Model.IsRangeChangeAllowed = true;
            PropagateModelChange(Model);
            Model.IsRangeChangeAllowed = false;
        }

        /// <summary>
        /// Re-reads only the analog value, so the unit type stays as it is and range changes are
        /// not allowed during the propagation.
        /// </summary>
        public async Task RefreshAnalogIn()
        {
            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            var channel = controller.GetChannels(WidgetId.ProductProperties)[(int)Channel];
            await Task.Factory.StartNew(() => Model.ReadingAnalogIn = controller.GetAnalogIn(channel), TaskCreationOptions.AttachedToParent);

            PropagateModelChange(Model);
        }

        public void SelectionChanged(EICC4cPwmUnitType selectedOption)
        {
            Model.SelectedUnitType = selectedOption;
            PropagateModelChange(Model);
        }
    }
}
