/*
 * Contract for the focal power widget's executor, adding to the periodic-update executor for
 * InputSystemFocalPowerModel: value and range setters in state and on device, limit queries and
 * channel selection.
 */
using System.Threading.Tasks;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC4cPwmSdk.Dtos;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    public interface IInputSystemFocalPowerViewExecutor : IPeriodicModelUpdateWidgetViewExecutor<InputSystemFocalPowerModel>
    {
        /// <summary>
        /// omitRealTime is optional and defaults to false, as in both range device setters.
        /// </summary>
        Task ChangeValueInDeviceAsync(float value, bool isValid, bool omitRealTime = false);
        void ChangeValueInState(float value);
        Task GetValuesFromDevice();
        void SetFocalMode();
        void SetToDevice();
        void ShowRangeChange();
        void ChangeRangeMaxInState(float rangeMaxValue);
        void ChangeRangeMinInState(float rangeMinValue);
        Task ChangeRangeMinInDeviceAsync(float value, bool isValid, bool omitRealTime = false);
        Task ChangeRangeMaxInDeviceAsync(float value, bool isValid, bool omitRealTime = false);
        (float minimumTemperatureLimit, float maximumTemperatureLimit) GetMinimumAndMaximumGuaranteedTemperatureLimits();
        void ReadDiopter();
        Task GetScrollingLimits();
        void SetChannel(EIcc4CInputSystemChannel channel);
    }
}
