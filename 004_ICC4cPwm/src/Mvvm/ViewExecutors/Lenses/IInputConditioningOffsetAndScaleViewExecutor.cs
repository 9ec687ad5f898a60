using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using System.Threading.Tasks;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    /// <summary>
    /// Tells ChangeValueInDeviceAsync and ChangeValueInState which of the two values a call refers
    /// to.
    /// </summary>
    public enum EInputConditioningOffsetAndScaling
    {
        Offset,
        Scale
    }

    /// <summary>
    /// ViewExecutor interface for the input conditioning offset and scale Widget.
    /// </summary>
    public interface IInputConditioningOffsetAndScaleViewExecutor : IDeviceValuesWidgetViewExecutor<InputConditioningOffsetAndScaleModel>
    {
        /// <summary>
        /// Writes offset and scale together in one asynchronous call, in contrast to the
        /// per-parameter calls below.
        /// </summary>
        Task SetValues(float offset, float scale);

        /// <summary>
        /// Changes the parameter value in device
        /// </summary>
        /// <param name="command">Parameter that should be changed.</param>
        /// <param name="value">New value of the parameter.</param>
        /// <param name="isRealTime">Flag if it should be written to the device in real time.</param>
        /// <param name="isValid">True if the validator says it is valid data false otherwise.</param>
        Task ChangeValueInDeviceAsync(EInputConditioningOffsetAndScaling command, object value, bool isRealTime, bool isValid);

        /// <summary>
        /// Save the changes in the parameters.
        /// </summary>
        /// <param name="command">Identification of the parameter.</param>
        /// <param name="value">New value of the parameter.</param>
        void ChangeValueInState(EInputConditioningOffsetAndScaling command, object value);
    }
}
