/*
 * Drives arbitrary-waveform output on one or two channels of the product from an
 * XprInputSignalModel, with the waveform itself built by the base executor.
 * SetArbitraryVectorValues configures each channel for vector patterns. WriteVectorValuesAndStart
 * uploads samples for the running axes, sets the running flags, and returns idle axes to zero
 * current in closed-loop mode. StopWaveformOnDevice clears the running flags and zeroes the
 * channels. GetValuesFromDevice rebuilds the model from the first channel's EEPROM and from the
 * device's running and trigger state. Channel index 0 serves axis 0, and index 1 serves axis 1
 * only when the model is not single-channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneralModuleUi.Mvvm.Channel;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralXprActuatorsModule.Dtos;
using GeneralXprActuatorsModule.Mvvm.ViewExecutors;
using GeneralXprActuatorsModule.Resources;
using GeneralXprActuatorsModule.Services;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Dtos;
using ICC4cPwmSdk.Utils;
using LiveCharts;
using LiveCharts.Defaults;
using Unity;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    public class XprInputSignalViewExecutor : AbstractXprInputSystemViewExecutor<XprInputSignalModel>,
        IXprInputSignalViewExecutor
    {
        [Dependency]
        public IIcc4CPwmDeviceControllerHolder ControllerHolder { private get; set; }

        /// <summary>
        /// Must be set, for example through IsFromOtherWidget, before PostConstructor runs, because
        /// the menu items are chosen only there.
        /// </summary>
        public bool IsUsedFromOtherWidget { get; set; }


        #region PUBLIC AND OVERRIDED METHODS

        public override void PostConstructor()
        {
            // When used inside another widget, the model gets no context menu. Otherwise it offers
            // read-from-device and populate-by-defaults.
            var menuItems = IsUsedFromOtherWidget
                ? new ActionButtonContextMenuItem[] { }
                : new[]
                {
                    new ActionButtonContextMenuItem(GeneralModuleUi.Resources.Localization.MenuItems_ReadValuesFromDevice,
                        (int) EPanelContextMenuItem.ReadValuesFromDevice),

                    new ActionButtonContextMenuItem(
                        GeneralXprActuatorsModule.Resources.Localization.MenuItems_PopulateByDefaultValues,
                        (int) EGeneralActuatorPanelContextMenuItem.PopulateByDefaultValues)
                };

            // These initial settings remain until values are read from the device or populated
            // with defaults.
            Model = new XprInputSignalModel(menuItems,
                new FloatWithIcon(.45f, false),
                50,
                new FloatWithIcon(2f, false),
                new FloatWithIcon(90f, false),
                new FloatWithIcon(1f, false),
                new FloatWithIcon(0, false),
                true,
                new FloatWithIcon(2f, false),
                new FloatWithIcon(100f, false),
                new FloatWithIcon(100f, false),
                true,
                new FloatWithIcon(2f, false),
                new FloatWithIcon(100f, false),
                new FloatWithIcon(100f, false),
                new ChartValues<ObservablePoint>(),
                new ChartValues<ObservablePoint>(),
                Localization.InputSystem_WaveformType_SquareWaveform,
                EExternalTriggerType.None);
        }

        public void IsFromOtherWidget()
        {
            IsUsedFromOtherWidget = true;
        }

        public void SetSelectedTriggerType(EExternalTriggerType value)
        {
            // Updates the model only. The device receives the trigger type the next time
            // SetArbitraryVectorValues runs.
            Model.SelectedTriggerType = value;
            PropagateModelChange(Model);
        }


        #endregion


        #region PROTECTED AND PRIVATE METHODS

        /// <summary>
        /// The gain is taken from the SDK constants.
        /// </summary>
        protected override float DriverNormalizationGain => Icc4CPwmModuleSdkConstants.XprGainFactor;

        protected override float GetSamplingRate()
        {
            // Kept equal to the 20000 sampling frequency written to each channel in
            // SetArbitraryVectorValues.
            return 20000f;
        }

        protected override void SetArbitraryVectorValues()
        {
            // Both channels are configured the same way, and channels[1] is touched only when the
            // model is not single-channel.
            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            var channels = controller.GetChannels(WidgetId.ProductProperties);

            controller.SetInputSignalStageSystem(channels[0],
                EInputSignalStageSystem.ContinuousInputSignalAndArbitraryStimulationWaveform);
            controller.SetInputSignalVectorPatternUnitType(channels[0], EICC4cPwmUnitType.CurrentInMilliAmper);
            controller.SetInputSignalVectorPatternSamplingFrequency(channels[0], 20000f);
            // The cycle count depends on the trigger: 0 when any external trigger is selected, -1
            // when the trigger is None.
            controller.SetInputSignalVectorPatternCycles(channels[0],
                Model.SelectedTriggerType != EExternalTriggerType.None
                    ? 0
                    : -1);
            // The GPIO trigger is disabled before the pattern's trigger type is written.
            controller.SetExternalTriggerGpioEnabled(channels[0], false);
            controller.SetInputSignalVectorPatternExternalTrigger(channels[0], Model.SelectedTriggerType);

            if (!Model.IsSingleChannel)
            {
                controller.SetInputSignalStageSystem(channels[1],
                    EInputSignalStageSystem.ContinuousInputSignalAndArbitraryStimulationWaveform);
                controller.SetInputSignalVectorPatternUnitType(channels[1], EICC4cPwmUnitType.CurrentInMilliAmper);
                controller.SetInputSignalVectorPatternSamplingFrequency(channels[1], 20000f);
                controller.SetInputSignalVectorPatternCycles(channels[1],
                    Model.SelectedTriggerType != EExternalTriggerType.None
                        ? 0
                        : -1);
                controller.SetExternalTriggerGpioEnabled(channels[1], false);
                controller.SetInputSignalVectorPatternExternalTrigger(channels[1], Model.SelectedTriggerType);
            }
        }

        protected override void WriteVectorValuesAndStart(GeneratedWaveformDto axis0CurrentList,
            GeneratedWaveformDto axis1CurrentList)
        {
            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            var channels = controller.GetChannels(WidgetId.ProductProperties);

            // Only running axes get new samples; samples are not rewritten for idle axes.
            if (Model.IsAxis0Running)
            {
                WriteValuesToAxis(axis0CurrentList, controller, channels[0]);
            }

            if (Model.IsAxis1Running && !Model.IsSingleChannel)
            {
                WriteValuesToAxis(axis1CurrentList, controller, channels[1]);
            }

            // The running flags array is one flag per channel, so its length must match the number
            // of channels passed: only the first channel in single-channel mode.
            controller.SetInputSignalVectorPatternRunning(channels.Take(Model.IsSingleChannel ? 1 : 2).ToArray(),
                Model.IsSingleChannel
                    ? new[] {Model.IsAxis0Running}
                    : new[] {Model.IsAxis0Running, Model.IsAxis1Running});

            // Runs after the running flags are written. It sets zero current and closed-loop mode
            // on each axis whose flag is false.
            StopWaveformToZero(controller, channels, Model.IsAxis0Running, Model.IsAxis1Running);
        }

        /// <summary>
        /// Channel 1 is never touched in single-channel mode, even when isAxis1Running is false.
        /// </summary>
        private void StopWaveformToZero(IIcc4CPwmDeviceController controller, List<EChannel> channels,
            bool isAxis0Running, bool isAxis1Running)
        {
            if (!isAxis0Running)
            {
                StopOneAxis(controller, channels[0]);
            }

            if (!Model.IsSingleChannel && !isAxis1Running)
            {
                StopOneAxis(controller, channels[1]);
            }
        }

        private static void StopOneAxis(IIcc4CPwmDeviceController controller, EChannel channel)
        {
            controller.SetInputSignalStaticInputCurrent(channel, 0f);
            // Current is zeroed before the stage switches to closed-loop mode.
            controller.SetInputSignalStageSystem(channel, EInputSignalStageSystem.ClosedLoopInputCurrentMode);
        }

        private void WriteValuesToAxis(GeneratedWaveformDto axis0CurrentList, IIcc4CPwmDeviceController controller,
            EChannel channel)
        {
            // Uses a split upload for individual-edge triggering with a non-sine waveform. For
            // example, 120 up-transition samples fill indexes 0–119 and the down transition starts
            // at index 120, with the final flag true only on that second write.
            if (Model.SelectedTriggerType == EExternalTriggerType.IndividualEdge &&
                StringToWaveformType(Model.SelectedWaveformType) != EWaveformType.Sine)
            {
                controller.SetInputSignalVectorPatternValues(channel,
                    axis0CurrentList.UpTransition.Select(value => (float) value).ToList(), 0,
                    false);
                controller.SetInputSignalVectorPatternValues(channel,
                    axis0CurrentList.DownTransition.Select(value => (float) value).ToList(),
                    axis0CurrentList.UpTransition.Count, true);
            }
            else
            {
                // In every other case, the full waveform's sample values (Item2) are cast to float
                // and written from index 0.
                controller.SetInputSignalVectorPatternValues(channel,
                    axis0CurrentList.Waveform.Item2.Select(value => (float) value).ToList(), 0, false);
            }
        }

        public override void GetValuesFromDevice()
        {
            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            var channels = controller.GetChannels(WidgetId.ProductProperties);

            // EEPROM bytes always come from the first channel.
            UpdateModelFromEeprom((index, length) =>
                controller.GetDeviceEepromBytes(channels[0], index,
                    length));
            // Only copies the device's running flags into the model; nothing is started on the
            // device.
            StartWaveforms(controller, channels);
            // Rebuilds the waveform from the values just loaded from the EEPROM.
            GenerateWaveform(false);
            // The trigger type is read from the first channel, after the waveform has been
            // rebuilt.
            Model.SelectedTriggerType = controller.GetInputSignalVectorPatternExternalTrigger(channels.First());

            PropagateModelChange(Model);
        }

        private void StartWaveforms(IIcc4CPwmDeviceController controller, List<EChannel> channels)
        {
            // Flags are requested for every channel the product reports. runningStates[1] is read
            // only when the model is not single-channel, because the && short-circuits.
            var runningStates = controller.GetInputSignalVectorPatternRunning(channels.ToArray());

            Model.IsAxis0Running = runningStates[0];
            Model.IsAxis1Running = !Model.IsSingleChannel &&
                                   runningStates[1];
            // For example, axis 0 off and axis 1 on gives WaveformRunning true.
            Model.WaveformRunning = Model.IsAxis0Running || Model.IsAxis1Running;
        }

        protected override void StopWaveformOnDevice()
        {
            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            var channels = controller.GetChannels(WidgetId.ProductProperties);
            // One false flag per addressed channel, matching the flag-length rule used in
            // WriteVectorValuesAndStart.
            var needToStop = Model.IsSingleChannel
                ? new[] {false}
                : new[] {false, false};
            controller.SetInputSignalVectorPatternRunning(channels.Take(needToStop.Length).ToArray(), needToStop);

            // Passing false for both axes zeroes every used channel: one in single-channel mode,
            // two otherwise.
            StopWaveformToZero(controller, channels, false, false);
        }

        #endregion
    }
}
