/*
 * Current-specific transition view model whose extra method applies a current range to the
 * inherited Minimum and Maximum, to the executor and to validation.
 */
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using ICC_4c_Pwm.Resources;

namespace ICC_4c_Pwm.Mvvm.ViewModels.Lenses
{
    public class InputSystemAnalogTransitionCurrentViewModel
        : AbstractInputSystemAnalogTransitionViewModel<IInputSystemAnalogTransitionCurrentViewExecutor,
            InputSystemAnalogTransitionCurrentModel, InputSystemAnalogTransitionCurrentViewModel>
    {
        public void SetMinAndMaxCurrent(double minCurrent, double maxCurrent)
        {
            // The bounds are narrowed to float here, while the executor receives the original
            // doubles.
            Minimum = (float)minCurrent;
            Maximum = (float)maxCurrent;
            ViewExecutorModule.SetMinMaxCurrent(minCurrent, maxCurrent);
            // The same localized message is given for both the minimum and the maximum rule.
            AddMinMaxValidationRules(Localization.AnalogInput_CurrentRange_ValidationRule,
                Localization.AnalogInput_CurrentRange_ValidationRule);
        }
    }
}
