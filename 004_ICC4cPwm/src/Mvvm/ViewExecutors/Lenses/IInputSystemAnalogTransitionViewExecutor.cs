/*
 * Generic contract shared by the analog transition executors, constrained to
 * AbstractInputSystemAnalogTransitionModel and plotting FocalAnalogDataRow rows through
 * IFocalSystemGridPlotViewExecutor. Range minimum and maximum each have a synchronous state setter
 * and an awaitable device setter.
 */
using GeneralLensesModule.Dtos;
using GeneralLensesModule.Mvvm.ViewExecutors;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC4cPwmSdk.Dtos;
using System.Threading.Tasks;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    /// <summary>
    /// ViewExecutor interface for the input system analog transition Widget.
    /// </summary>
    /// <typeparam name="TModel">Specific input system analog transition model.</typeparam>
    public interface IInputSystemAnalogTransitionViewExecutor<TModel> : IFocalSystemGridPlotViewExecutor<TModel, FocalAnalogDataRow>
        where TModel : AbstractInputSystemAnalogTransitionModel
    {
        void ChangeRangeMinInState(float rangeMinValue);
        /// <summary>
        /// omitRealTime is optional and defaults to false, as in ChangeRangeMaxInDeviceAsync.
        /// </summary>
        Task ChangeRangeMinInDeviceAsync(float rangeMinValue, bool isValid, bool omitRealTime = false);
        void ChangeRangeMaxInState(float rangeMaxValue);
        Task ChangeRangeMaxInDeviceAsync(float rangeMaxValue, bool isValid, bool omitRealTime = false);

        void IsAnalogTransitionChanged(bool value);

        /// <summary>
        /// Awaitable and argument-free, unlike the per-value range setters.
        /// </summary>
        Task WriteValuesToDevice();

        void LinearExtrapolationChanged(bool value);
        void SetChannel(EIcc4CInputSystemChannel channel);
    }
}
