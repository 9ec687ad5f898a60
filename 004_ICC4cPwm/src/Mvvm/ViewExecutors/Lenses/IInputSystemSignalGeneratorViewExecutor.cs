/*
 * Contract for the signal generator widget's executor over InputSystemSignalGeneratorModel, where
 * individual parameters are identified by EInputSignalSignalGeneratorParameters and values travel
 * as object.
 */
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC_4c_Pwm.Mvvm.ViewModels.Lenses;
using ICC4cPwmSdk.Dtos;
using System.Threading.Tasks;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    /// <summary>
    /// ViewExecutor interface for the input system signal generator Widget.
    /// </summary>
    public interface IInputSystemSignalGeneratorViewExecutor : IWidgetViewExecutor<InputSystemSignalGeneratorModel>
    {
        Task ReadValuesFromDevice();

        void ChangeValueInState(EInputSignalSignalGeneratorParameters eInputSignalSignalGeneratorParameters, object value);

        /// <summary>
        /// value is typed object because one method accepts any
        /// EInputSignalSignalGeneratorParameters member; omitRealTIme defaults to false.
        /// </summary>
        Task ChangeValueInDeviceAsync(EInputSignalSignalGeneratorParameters parameter, object value, bool isValid, bool omitRealTIme = false);

        Task SetValuesToDevice();
        void UnitChanged(EICC4cPwmUnitType selectedOption);
        /// <summary>
        /// Awaitable, unlike the synchronous StairDirectionChanged and RealTimeChanged.
        /// </summary>
        Task ToggleRunning(bool value);
        void StairDirectionChanged(bool value);
        void RealTimeChanged();
        void SetChannel(EIcc4CInputSystemChannel channel);
    }
}
