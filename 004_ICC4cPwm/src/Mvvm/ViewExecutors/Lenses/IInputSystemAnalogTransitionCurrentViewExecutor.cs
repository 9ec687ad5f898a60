using ICC_4c_Pwm.Mvvm.Models.Lenses;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    /// <summary>
    /// ViewExecutor interface for the input system analog transition Current Widget.
    /// </summary>
    public interface IInputSystemAnalogTransitionCurrentViewExecutor : IInputSystemAnalogTransitionViewExecutor<InputSystemAnalogTransitionCurrentModel>
    {
        /// <summary>
        /// Sets the current range that the analog transition for current works within.
        /// </summary>
        void SetMinMaxCurrent(double minCurrent, double maxCurrent);
    }
}
