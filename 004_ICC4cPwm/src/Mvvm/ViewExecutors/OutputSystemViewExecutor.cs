/*
 * Keeps an OutputSystemModel of linear-output-stage settings for one widget in step with the
 * device. Edits are stored in the model and propagated to the view. They are written to every
 * channel of the widget's product only when real-time mode is on and the value is valid. Reading
 * goes the other way, from the first channel into the model. Current-type values are held in the
 * model at 1000 times the device value, so writes divide by 1000 and reads multiply by 1000. The
 * controller is looked up from the injected holder by the widget's electronic id on every call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GeneralModuleUi.Resources;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models;
using ICC4cPwmSdk.Device;
using Unity;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    public class OutputSystemViewExecutor : AbstractWidgetViewExecutor<OutputSystemModel>, IOutputSystemViewExecutor
    {
        /// <summary>
        /// Injected by Unity and only readable inside this class. It is used for every controller
        /// lookup.
        /// </summary>
        [Dependency]
        public IIcc4CPwmDeviceControllerHolder ControllerHolder { private get; set; }


        #region PUBLIC AND OVERRIDED METHODS

        public override void PostConstructor()
        {
            // Starts with a single read-from-device menu item and zero or false settings until
            // values are read from the device.
            Model = new OutputSystemModel(
                new[]
                {
                    new ActionButtonContextMenuItem(Localization.MenuItems_ReadValuesFromDevice,
                        (int) EIcc4CPwmPanelContextMenuItem.ReadValuesFromDevice)
                },
                false,
                0,
                0,
                0,
                0,
                false);
        }

        public void SetIsRealTimeEnabled(bool value)
        {
            Model.IsRealTimeInputEnabled = value;
            PropagateModelChange(Model);
        }

        public async Task ChangeValueInDeviceAsync(EOutputSignalLinearOutputStage command, float value,
            bool isRealTime, bool isValid)
        {
            // Both flags must be true; otherwise the device is left untouched.
            if (!isRealTime || !isValid)
            {
                return;
            }

            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            var channels = controller.GetChannels(WidgetId.ProductProperties);

            switch (command)
            {
                case EOutputSignalLinearOutputStage.CurrentLimit:
                    // Each write runs as a task that loops over all channels, and the await
                    // completes once that loop has run. For example, a model value of 500 is sent
                    // as 0.5.
                    await Task.Factory.StartNew(() =>
                    {
                        channels.ForEach(channel =>
                        {
                            controller.SetLinearOutputStageCurrentLimit(channel, value / 1000);
                        });
                    }, TaskCreationOptions.AttachedToParent);
                    break;
                case EOutputSignalLinearOutputStage.AverageLimitPeriod:
                    // Period values are sent unscaled, unlike the current and sum values.
                    await Task.Factory.StartNew(() =>
                    {
                        channels.ForEach(channel =>
                        {
                            controller.SetLinearOutputStageAverageLimitPeriod(channel, value);
                        });
                    }, TaskCreationOptions.AttachedToParent);
                    break;
                // The sum is scaled by 1000 like the current limit, so a model value of 1500 is
                // sent as 1.5.
                case EOutputSignalLinearOutputStage.AverageLimitSum:
                    await Task.Factory.StartNew(() =>
                    {
                        channels.ForEach(channel =>
                        {
                            controller.SetLinearOutputStageAverageLimitSum(channel, value / 1000);
                        });
                    }, TaskCreationOptions.AttachedToParent);
                    break;
                case EOutputSignalLinearOutputStage.CooldownPeriod:
                    await Task.Factory.StartNew(() =>
                    {
                        channels.ForEach(channel =>
                        {
                            controller.SetLinearOutputStageCooldownPeriod(channel, value);
                        });
                    }, TaskCreationOptions.AttachedToParent);
                    break;
                // Any other command leaves the device untouched.
                default: return;
            }
        }

        /// <summary>
        /// Updates the model only. A command not listed still propagates the unchanged model.
        /// </summary>
        public void ChangeValueInState(EOutputSignalLinearOutputStage command, float value)
        {
            switch (command)
            {
                case EOutputSignalLinearOutputStage.CurrentLimit:
                    Model.CurrentLimit = value;
                    break;
                case EOutputSignalLinearOutputStage.AverageLimitPeriod:
                    Model.AverageLimitPeriod = value;
                    break;
                case EOutputSignalLinearOutputStage.AverageLimitSum:
                    Model.AverageLimitSum = value;
                    break;
                case EOutputSignalLinearOutputStage.CooldownPeriod:
                    Model.CooldownPeriod = value;
                    break;
            }

            PropagateModelChange(Model);
        }

        public override void ExecuteMenuItem(int actionItemId)
        {
            // Only the read item is handled. The returned task is not awaited, so the menu action
            // returns before the read finishes.
            if (actionItemId == (int) EIcc4CPwmPanelContextMenuItem.ReadValuesFromDevice)
            {
                GetValuesFromDevice();
            }
        }

        public (double, double) GetMinMaxCurrent()
        {
            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            // Limits come from the first channel only, and First throws if the product reports no
            // channels.
            var channel = controller.GetChannels(WidgetId.ProductProperties).First();

            var currentLimits = controller.GetMinimumAndMaximumCurrent(channel);
            return (currentLimits.Minimum, currentLimits.Maximum);
        }

        public void ToggleOutputDisabled(bool value, bool isRealTime)
        {
            // The model changes even when real-time mode is off, so the view shows the toggle
            // whether or not the device is written.
            Model.OutputDisabled = value;
            PropagateModelChange(Model);

            if (isRealTime)
            {
                var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
                var channels = controller.GetChannels(WidgetId.ProductProperties);

                // This task is not awaited, so the method returns before the channels are updated.
                Task.Factory.StartNew(() =>
                {
                    channels.ForEach(channel => { controller.SetLinearOutputStageOutputDisabled(channel, value); });
                }, TaskCreationOptions.AttachedToParent);
            }
        }

        public async Task GetValuesFromDevice()
        {
            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            // Reads only the first channel, although writes go to every channel.
            var channel = controller.GetChannels(WidgetId.ProductProperties).First();

            // The reads run one after another, each on a pool thread. A device current limit of
            // 0.25 becomes 250 in the model.
            Model.CurrentLimit = await Task.Run(() => controller.GetLinearOutputStageCurrentLimit(channel) * 1000);
            Model.AverageLimitPeriod = await Task.Run(() => controller.GetLinearOutputStageAverageLimitPeriod(channel));
            Model.CooldownPeriod = await Task.Run(() => controller.GetLinearOutputStageCooldownPeriod(channel));
            Model.AverageLimitSum = await Task.Run(() => controller.GetLinearOutputStageAverageLimitSum(channel) * 1000);
            Model.OutputDisabled = await Task.Run(() => controller.GetLinearOutputStageOutputDisabled(channel));

            // The model is propagated once, after all five reads, so the view gets every value
            // together.
            PropagateModelChange(Model);
        }

        public void ChangeValueInDeviceAndState(EOutputSignalLinearOutputStage command, float value)
        {
            ChangeValueInState(command, value);
            // Passes true for both flags so the device write is never skipped. The task is not
            // awaited, so the state is already propagated before the device write completes.
            ChangeValueInDeviceAsync(command, value, true, true);
        }

        #endregion
    }
}
