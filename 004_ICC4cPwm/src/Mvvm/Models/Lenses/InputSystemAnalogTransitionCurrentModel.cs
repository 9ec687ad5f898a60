/*
 * Current variant of the analog transition model; it adds no members, and every constructor
 * argument passes straight to the base. InputSystemAnalogTransitionCurrentViewExecutor creates it
 * with bounds of -100 and 100 and divides its range values by 1000 before writing them to the
 * device.
 */
using System.Collections.Immutable;
using GeneralLensesModule.Dtos;
using GeneralModuleUi.Mvvm.Module.Model;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Dtos;
using LiveCharts.Defaults;

namespace ICC_4c_Pwm.Mvvm.Models.Lenses
{
    public class InputSystemAnalogTransitionCurrentModel : AbstractInputSystemAnalogTransitionModel
    {
        public InputSystemAnalogTransitionCurrentModel(ActionButtonContextMenuItem[] actionList,
            bool isRangeChangeAllowed, float rangeMax, float rangeMin,
            float maxValue, float minValue, bool isAnalogTransition, bool isRealTime, bool isLinearExtrapolation) :
            base(actionList, isRangeChangeAllowed, rangeMax, rangeMin, maxValue, minValue, isAnalogTransition, isRealTime,
                isLinearExtrapolation)
        {
        }
    }
}
