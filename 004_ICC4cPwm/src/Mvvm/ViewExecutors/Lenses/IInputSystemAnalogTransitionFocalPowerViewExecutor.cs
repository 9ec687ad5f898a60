using ICC_4c_Pwm.Mvvm.Models.Lenses;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    /// <summary>
    /// ViewExecutor interface for the input system analog transition focal power Widget.
    /// </summary>
    public interface IInputSystemAnalogTransitionFocalPowerViewExecutor : IInputSystemAnalogTransitionViewExecutor<InputSystemAnalogTransitionFocalPowerModel>
    {
        /// <summary>
        /// Sets the diopter range that the analog transition for focal power works within.
        /// </summary>
        void SetMinMaxDiopter(double minDiopter, double maxDiopter);
    }
}
