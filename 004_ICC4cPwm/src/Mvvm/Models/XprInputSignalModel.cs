/*
 * Holds the XPR input signal widget's state. It adds the selected external trigger type to the
 * shared XPR input system model, which keeps the waveform settings, per-axis readings and vector
 * points.
 */
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralXprActuatorsModule.Dtos;
using GeneralXprActuatorsModule.Mvvm.Models;
using ICC4cPwmSdk.Device;
using LiveCharts;
using LiveCharts.Defaults;

namespace ICC_4c_Pwm.Mvvm.Models
{
    public class XprInputSignalModel : AbstractXprInputSystemModel
    {
        /// <summary>
        /// Arguments are reordered for the base: gain moves from after phase to after qFactorAxis1,
        /// and a fixed false and true follow waveformType. Check positions when editing either
        /// signature.
        /// </summary>
        public XprInputSignalModel(ActionButtonContextMenuItem[] actionList,
            FloatWithIcon displacement, int frequency, FloatWithIcon transitionTime,
            FloatWithIcon phase, FloatWithIcon gain, FloatWithIcon offset, bool isAxis0Running,
            FloatWithIcon xprSamAxis0, FloatWithIcon resonanceFrequencyAxis0,
            FloatWithIcon qFactorAxis0, bool isAxis1Running, FloatWithIcon xprSamAxis1,
            FloatWithIcon resonanceFrequencyAxis1, FloatWithIcon qFactorAxis1,
            ChartValues<ObservablePoint> vectorPoints0, ChartValues<ObservablePoint> vectorPoints1,
            string waveformType, EExternalTriggerType selectedTriggerType) : base(actionList, displacement,
            frequency, transitionTime, phase, offset, isAxis0Running, xprSamAxis0, resonanceFrequencyAxis0,
            qFactorAxis0, isAxis1Running, xprSamAxis1, resonanceFrequencyAxis1, qFactorAxis1, gain, vectorPoints0,
            vectorPoints1, waveformType, false, true)
        {
            SelectedTriggerType = selectedTriggerType;
        }

        public EExternalTriggerType SelectedTriggerType { get; set; }
    }
}
