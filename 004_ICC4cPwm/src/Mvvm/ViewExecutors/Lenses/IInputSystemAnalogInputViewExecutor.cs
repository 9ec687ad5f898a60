/*
 * Contract for the analogue input widget's executor over InputSystemAnalogInputModel, with two
 * awaitable reads, device-type checks, unit selection and channel selection.
 */
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC4cPwmSdk.Dtos;
using System.Threading.Tasks;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    /// <summary>
    /// ViewExecutor interface for the input system analogue input Widget.
    /// </summary>
    public interface IInputSystemAnalogInputViewExecutor : IWidgetViewExecutor<InputSystemAnalogInputModel>
    {
        Task GetValuesFromDevice();
        Task RefreshAnalogIn();
        bool IsUnknownDevice();
        /// <summary>
        /// Receives the chosen unit as an EICC4cPwmUnitType value.
        /// </summary>
        void SelectionChanged(EICC4cPwmUnitType selectedOption);
        void SetChannel(EIcc4CInputSystemChannel channel);
        bool IsXpr();
    }
}
