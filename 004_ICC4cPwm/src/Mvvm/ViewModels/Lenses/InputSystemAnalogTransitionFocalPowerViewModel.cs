/*
 * Sets the diopter limits of an analog transition: each is truncated toward zero to three
 * decimals, stored as Minimum and Maximum, passed to the executor, and then the min/max validation
 * rules are added.
 */
using System;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using ICC_4c_Pwm.Resources;

namespace ICC_4c_Pwm.Mvvm.ViewModels.Lenses
{
    public class InputSystemAnalogTransitionFocalPowerViewModel :
        AbstractInputSystemAnalogTransitionViewModel<IInputSystemAnalogTransitionFocalPowerViewExecutor,
            InputSystemAnalogTransitionFocalPowerModel, InputSystemAnalogTransitionFocalPowerViewModel>
    {
        public void SetMinMaxDiopter(double minimum, double maximum)
        {
            // For example -1.23456 becomes -1.234 and 2.71899 becomes 2.718.
            minimum = minimum < 0 ? Math.Ceiling(minimum * 1000) / 1000 : Math.Floor(minimum * 1000) / 1000;
            maximum = maximum < 0 ? Math.Ceiling(maximum * 1000) / 1000 : Math.Floor(maximum * 1000) / 1000;

            Minimum = (float)minimum;
            Maximum = (float)maximum;
            ViewExecutorModule.SetMinMaxDiopter(minimum, maximum);
            AddMinMaxValidationRules(Localization.AnalogInput_DiopterRange_ValidationRule,
                Localization.AnalogInput_DiopterRange_ValidationRule);
        }   
    }
}
