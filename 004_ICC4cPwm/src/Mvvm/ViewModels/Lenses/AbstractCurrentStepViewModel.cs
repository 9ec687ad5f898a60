using System;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using ICC_4c_Pwm.Resources;
using Prism.Ioc;

namespace ICC_4c_Pwm.Mvvm.ViewModels.Lenses;

/// <summary>
/// Виджет шага тока относительно размаха тока.
/// </summary>
public abstract class AbstractCurrentStepViewModel<TViewExecutor, TModel, TViewModel> : AbstractWidgetRealTimeSliderViewModel<TViewExecutor, TModel, TViewModel>
    where TViewExecutor : IWidgetViewExecutor<TModel>
    where TModel : AbstractWidgetModel
    where TViewModel : AbstractWidgetViewModel<TViewExecutor, TModel, TViewModel>
{
    /// <summary>
    /// Округление значения до размера фиксированного шага.
    /// </summary>
    /// <param name="value">Значение из текст бокса.</param>
    /// <param name="currentStepSize">Размер шага.</param>
    /// <param name="minCurrent">Минимальный ток.</param>
    /// <param name="maxCurrent">Максимальный ток.</param>
    /// <returns>Округленное значение.</returns>
    protected float RoundToStepSize(float value, double currentStepSize, double minCurrent, double maxCurrent)
    {
        // Divides by the step size, so the step must be non-zero before this runs; the view
        // model's step starts at 0 until the model supplies one. Example: 12.34 with step 0.5
        // gives 25 steps and a snap of 12.5.
        var steps = Math.Round(value / currentStepSize);
        var snappedValue = steps * currentStepSize;
        // A value that rounds past the upper bound is moved one step down, for example 299.9 with
        // step 0.5 snaps to 300 and stays at 300 only if 300 is the max.
        if (snappedValue > maxCurrent)
        {
            snappedValue = (steps - 1) * currentStepSize;
        }

        // The lower bound is checked after the upper one, so when both bounds fall inside one step
        // the lower-bound correction wins.
        if (snappedValue < minCurrent)
        {
            snappedValue = (steps + 1) * currentStepSize;
        }

        // The result is rounded to three decimals to drop floating error from the multiply, so 0.1
        // * 3 gives 0.3 and not 0.30000000000000004.
        return (float) Math.Round(snappedValue, 3);
    }
}
