/*
 * Holds the analog input system widget's state: real-time flag, latest analog-in reading, whether
 * the range may change, the selected unit, diopter bounds and range, minimum current step, and the
 * focal-power and current transition sub-models.
 */
using GeneralModuleUi.Mvvm.Module.Model;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC4cPwmSdk.Dtos;

namespace ICC_4c_Pwm.Mvvm.Models.Lenses
{
    public class InputSystemAnalogInputModel : AbstractWidgetModel
    {
        public InputSystemAnalogInputModel(ActionButtonContextMenuItem[] actionList, bool isRealTime,
            float readingAnalogIn, bool isRangeChangeAllowed) : base(actionList)
        {
            IsRealTime = isRealTime;
            ReadingAnalogIn = readingAnalogIn;
            IsRangeChangeAllowed = isRangeChangeAllowed;
        }

        public bool IsRealTime { get; set; }

        public float ReadingAnalogIn { get; set; }

        public bool IsRangeChangeAllowed { get; set; }

        /// <summary>
        /// Only the first three properties come from the constructor; the rest start at zero, false
        /// or null until assigned.
        /// </summary>
        public EICC4cPwmUnitType SelectedUnitType { get; set; }

        public float DiopterMax { get; set; }

        public float DiopterMin { get; set; }

        public float DiopterRangeMax { get; set; }

        public float DiopterRangeMin { get; set; }

        public bool IsUnknownXpr { get; set; }

        public float MinimumCurrentStep { get; set; }

        public InputSystemAnalogTransitionFocalPowerModel InputSystemAnalogTransitionFocalPowerModel { get; set; }

        public InputSystemAnalogTransitionCurrentModel InputSystemAnalogTransitionCurrentModel { get; set; }
    }
}
