using System;
using System.Linq;
using GeneralModuleUi;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GeneralXprActuatorsModule.Dtos;
using GeneralXprActuatorsModule.Mvvm.Models;
using GeneralXprActuatorsModule.Resources;
using GeneralXprActuatorsModule.Services;
using GeneralXprActuatorsModule.Services.EepromDecoders;
using LiveCharts;
using LiveCharts.Defaults;
using Unity;

namespace GeneralXprActuatorsModule.Mvvm.ViewExecutors
{
    /// <summary>
    /// Drives an XPR actuator with a square or sine waveform on one or two axes. Each axis' current
    /// swings half the displacement divided by the axis' tilt per current, times the gains; the
    /// board specifics are left to the subclass.
    /// </summary>
    public abstract class AbstractXprInputSystemViewExecutor<TModel> : AbstractWidgetViewExecutor<TModel>, IGeneralXprInputSystemViewExecutor<TModel>
        where TModel : AbstractXprInputSystemModel
    {
        [Dependency]
        public ISignalGeneratorService SignalGeneratorService { protected get; set; }

        [Dependency]
        public IXprEepromStructureDecoder[] XprEepromStructureDecoders { protected get; set; }

        protected abstract float DriverNormalizationGain { get; }

        protected abstract float GetSamplingRate();

        /// <summary>
        /// Sets the board up to play a waveform.
        /// </summary>
        protected abstract void SetArbitraryVectorValues();

        protected abstract void WriteVectorValuesAndStart(GeneratedWaveformDto axis0, GeneratedWaveformDto axis1);

        protected abstract void StopWaveformOnDevice();

        public abstract void GetValuesFromDevice();

        public override void ExecuteMenuItem(int actionItemId)
        {
            switch (actionItemId)
            {
                case GeneralModuleUiConstants.ReadValuesFromDeviceMenuItemId:
                    GetValuesFromDevice();
                    break;
                case GeneralModuleUiConstants.PopulateByDefaultValues:
                    // PostConstructor is rerun to repopulate the model. The waveform is then only
                    // redrawn, not sent to the board.
                    PostConstructor();
                    GenerateWaveform(false);
                    break;
            }
        }

        public void ChangeWaveform(float displacement, int frequency, string waveformType, bool isAxis0Running, bool isAxis1Running)
        {
            Model.Displacement.Value = displacement;
            Model.Frequency = frequency;
            Model.SelectedWaveformType = waveformType;
            Model.IsAxis0Running = isAxis0Running;
            // In single-channel mode axis 1 stays off, whatever the view asks.
            Model.IsAxis1Running = isAxis1Running && !Model.IsSingleChannel;
            // The waveform goes to the board only while one is running; otherwise only the plots
            // change.
            GenerateWaveform(Model.WaveformRunning);
        }

        public void ToggleWaveform(bool isRunning)
        {
            if (isRunning)
            {
                // The board is set up before the waveform is written to it. Stopping writes
                // nothing and only redraws.
                SetArbitraryVectorValues();
            }
            else
            {
                StopWaveformOnDevice();
            }

            Model.WaveformRunning = isRunning;
            GenerateWaveform(isRunning);
        }

        public void SetSingleChannel()
        {
            Model.IsSingleChannel = true;
            // Switching to single channel also turns axis 1 off.
            Model.IsAxis1Running = false;
            PropagateModelChange(Model);
        }

        /// <summary>
        /// Redraws both axes' waveforms and, when writeToDevice, sends them to the board and starts
        /// them.
        /// </summary>
        protected void GenerateWaveform(bool writeToDevice)
        {
            var axis0 = GenerateAxis(Model.XprSamAxis0.Value, 0);
            // Only axis 1 is shifted by Phase; axis 0 always starts at phase 0.
            var axis1 = GenerateAxis(Model.XprSamAxis1.Value, Model.Phase.Value);
            Model.VectorPoints0 = ToChart(axis0);
            Model.VectorPoints1 = ToChart(axis1);
            if (writeToDevice)
            {
                WriteVectorValuesAndStart(axis0, axis1);
            }

            PropagateModelChange(Model);
        }

        private GeneratedWaveformDto GenerateAxis(float xprSam, float phase)
        {
            // For example, displacement 10, xprSam 2, gain 1 and normalization 1 give 10 / 2 / 2 =
            // 2.5. An xprSam of 0 gives an infinite amplitude, or NaN when the displacement is 0
            // too.
            var amplitude = Model.Displacement.Value / 2 / xprSam * Model.Gain.Value * DriverNormalizationGain;
            return SignalGeneratorService.Generate(StringToWaveformType(Model.SelectedWaveformType), amplitude, Model.Offset.Value,
                Model.Frequency, Model.TransitionTime.Value, phase, GetSamplingRate());
        }

        /// <summary>
        /// Zip pairs each time with its value and stops at the shorter of the two arrays.
        /// </summary>
        private static ChartValues<ObservablePoint> ToChart(GeneratedWaveformDto waveform) =>
            new ChartValues<ObservablePoint>(waveform.Waveform.Item1.Zip(waveform.Waveform.Item2, (time, value) => new ObservablePoint(time, value)));

        /// <summary>
        /// The localized strings are compared ordinally. Any other string, null included, gives
        /// Square.
        /// </summary>
        protected EWaveformType StringToWaveformType(string waveformType) =>
            waveformType == Localization.InputSystem_WaveformType_SineWaveform ? EWaveformType.Sine : EWaveformType.Square;

        /// <summary>
        /// Takes each axis' tilt per current, resonance frequency and Q factor from the actuator's
        /// EEPROM, read through readEeprom(index, length); an EEPROM of another layout leaves them.
        /// </summary>
        protected void UpdateModelFromEeprom(Func<int, int, byte[]> readEeprom)
        {
            // V14-size bytes are read whatever the layout; each decoder then judges from the
            // content whether it supports them.
            var eeprom = readEeprom(0, AbstractXprEepromStructureDecoderV14.Size);
            // The first decoder that supports the bytes wins, so the order of the injected
            // decoders matters.
            var decoder = XprEepromStructureDecoders.FirstOrDefault(each => each.IsSupported(eeprom));
            if (decoder == null)
            {
                return;
            }

            var axes = decoder.Decode(eeprom).ActuatorInterface.Axes;
            // Single throws when a name is missing or repeated in an axis, and Convert.ToSingle
            // throws when the value is not convertible.
            FloatWithIcon Value(int axis, string name) =>
                new FloatWithIcon(Convert.ToSingle(axes[axis].Single(value => value.Name == name).GetValue()), true);
            Model.XprSamAxis0 = Value(0, AbstractXprEepromStructureDecoderV14.XprSam);
            // Axis 1 is read as well, so the decoded interface needs at least two axes.
            Model.ResonanceFrequencyAxis0 = Value(0, AbstractXprEepromStructureDecoderV14.ResonanceFrequency);
            Model.QFactorAxis0 = Value(0, AbstractXprEepromStructureDecoderV14.QFactor);
            Model.XprSamAxis1 = Value(1, AbstractXprEepromStructureDecoderV14.XprSam);
            Model.ResonanceFrequencyAxis1 = Value(1, AbstractXprEepromStructureDecoderV14.ResonanceFrequency);
            Model.QFactorAxis1 = Value(1, AbstractXprEepromStructureDecoderV14.QFactor);
        }
    }
}
