/*
 * Aggregates the input signal widget's state: the list of input system types, the selected one,
 * real-time and unknown-device flags, and one sub-model per input system kind, including the XPR
 * input signal.
 */
using System.Collections.Immutable;
using GeneralModuleUi.Mvvm.Module.Model;

namespace ICC_4c_Pwm.Mvvm.Models.Lenses
{
    public class InputSignalModel : AbstractWidgetModel
    {
        public InputSignalModel(ActionButtonContextMenuItem[] actionList, ImmutableList<string> inputSystemTypes,
            string selectedInputSystem, bool isRealTime, bool isUnknownDevice) : base(actionList)
        {
            InputSystemTypes = inputSystemTypes;
            SelectedInputSystem = selectedInputSystem;
            IsRealTime = isRealTime;
            IsUnknownDevice = isUnknownDevice;
        }

        public ImmutableList<string> InputSystemTypes { get; set; }

        public string SelectedInputSystem { get; set; }

        public bool IsRealTime { get; set; }

        /// <summary>
        /// The sub-models, IsUnknownXpr and IsConfigurationVisible are not set by the constructor,
        /// so they start null or false until assigned.
        /// </summary>
        public InputSystemStaticInputModel InputSystemStaticInput { get; set; }

        public InputSystemSignalGeneratorModel InputSystemSignalGenerator { get; set; }

        public bool IsUnknownDevice { get; set; }

        public InputSystemAnalogInputModel InputSystemAnalogInput { get; set; }

        public InputSystemArbitraryVectorModel InputSystemArbitraryVector { get; set; }

        public XprInputSignalModel XprInputSignal { get; set; }

        public bool IsUnknownXpr { get; set; }

        public bool IsConfigurationVisible { get; set; }
    }
}
