using GeneralModuleUi.Mvvm.Module.Model;

namespace ICC_4c_Pwm.Mvvm.Models.Lenses
{
    /// <summary>
    /// Adds nothing to the abstract analog transition model; the separate type lets the current
    /// variant be told apart from other transition models.
    /// </summary>
    public class InputSystemAnalogTransitionCurrentModel : AbstractInputSystemAnalogTransitionModel
    {
        public InputSystemAnalogTransitionCurrentModel(ActionButtonContextMenuItem[] actionList, bool isRangeChangeAllowed, float rangeMax, float rangeMin, float maxValue,
            float minValue, bool isAnalogTransition, bool isRealTime, bool isLinearExtrapolation) : base(actionList, isRangeChangeAllowed, rangeMax, rangeMin, maxValue, minValue,
            isAnalogTransition, isRealTime, isLinearExtrapolation)
        {
        }
    }
}
