using GeneralModuleUi.Mvvm.Module.Model;
using GeneralXprActuatorsModule.Dtos;
using LiveCharts;
using LiveCharts.Defaults;

namespace GeneralXprActuatorsModule.Mvvm.Models
{
    /// <summary>
    /// The waveform an XPR actuator is driven with, on one or two axes, and each axis' data.
    /// </summary>
    public abstract class AbstractXprInputSystemModel : AbstractWidgetModel
    {
        protected AbstractXprInputSystemModel(ActionButtonContextMenuItem[] actionList, FloatWithIcon displacement, int frequency,
            FloatWithIcon transitionTime, FloatWithIcon phase, FloatWithIcon offset, bool isAxis0Running, FloatWithIcon xprSamAxis0,
            FloatWithIcon resonanceFrequencyAxis0, FloatWithIcon qFactorAxis0, bool isAxis1Running, FloatWithIcon xprSamAxis1,
            FloatWithIcon resonanceFrequencyAxis1, FloatWithIcon qFactorAxis1, FloatWithIcon gain, ChartValues<ObservablePoint> vectorPoints0,
            ChartValues<ObservablePoint> vectorPoints1, string selectedWaveformType, bool waveformRunning, bool isXpr) : base(actionList)
        {
            Displacement = displacement;
            Frequency = frequency;
            TransitionTime = transitionTime;
            Phase = phase;
            Offset = offset;
            IsAxis0Running = isAxis0Running;
            XprSamAxis0 = xprSamAxis0;
            ResonanceFrequencyAxis0 = resonanceFrequencyAxis0;
            QFactorAxis0 = qFactorAxis0;
            IsAxis1Running = isAxis1Running;
            XprSamAxis1 = xprSamAxis1;
            ResonanceFrequencyAxis1 = resonanceFrequencyAxis1;
            QFactorAxis1 = qFactorAxis1;
            Gain = gain;
            VectorPoints0 = vectorPoints0;
            VectorPoints1 = vectorPoints1;
            SelectedWaveformType = selectedWaveformType;
            WaveformRunning = waveformRunning;
            IsXpr = isXpr;
        }

        /// <summary>
        /// Peak-to-peak tilt in µm.
        /// </summary>
        public FloatWithIcon Displacement { get; set; }

        /// <summary>
        /// Waveform frequency in Hz.
        /// </summary>
        public int Frequency { get; set; }

        /// <summary>
        /// Duration of an edge of the square waveform in ms.
        /// </summary>
        public FloatWithIcon TransitionTime { get; set; }

        /// <summary>
        /// Phase of axis 1 against axis 0 in degrees.
        /// </summary>
        public FloatWithIcon Phase { get; set; }

        /// <summary>
        /// Offset of the drive current in mA.
        /// </summary>
        public FloatWithIcon Offset { get; set; }

        public bool IsAxis0Running { get; set; }

        /// <summary>
        /// Tilt per current of axis 0 in µm/mA.
        /// </summary>
        public FloatWithIcon XprSamAxis0 { get; set; }

        public FloatWithIcon ResonanceFrequencyAxis0 { get; set; }

        public FloatWithIcon QFactorAxis0 { get; set; }

        public bool IsAxis1Running { get; set; }

        public FloatWithIcon XprSamAxis1 { get; set; }

        public FloatWithIcon ResonanceFrequencyAxis1 { get; set; }

        public FloatWithIcon QFactorAxis1 { get; set; }

        public FloatWithIcon Gain { get; set; }

        public ChartValues<ObservablePoint> VectorPoints0 { get; set; }

        public ChartValues<ObservablePoint> VectorPoints1 { get; set; }

        public string SelectedWaveformType { get; set; }

        public bool WaveformRunning { get; set; }

        public bool IsXpr { get; set; }

        public bool IsSingleChannel { get; set; }
    }
}
