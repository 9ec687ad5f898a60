/*
 * Focal power variant of the analog transition model; it adds no members and passes every
 * constructor argument to the base in the same order.
 */
using GeneralModuleUi.Mvvm.Module.Model;
using ICC4cPwmSdk.Dtos;

namespace ICC_4c_Pwm.Mvvm.Models.Lenses
{
    public class InputSystemAnalogTransitionFocalPowerModel : AbstractInputSystemAnalogTransitionModel
    {
        public InputSystemAnalogTransitionFocalPowerModel(ActionButtonContextMenuItem[] actionList,
            bool isRangeChangeAllowed, float rangeMax, float rangeMin,
            float maxValue, float minValue, bool isAnalogTransition, bool isRealTime, bool isLinearExtrapolation)
            : base(actionList, isRangeChangeAllowed, rangeMax, rangeMin, maxValue, minValue, isAnalogTransition, isRealTime,
                  isLinearExtrapolation)
        {
        }
    }
}
