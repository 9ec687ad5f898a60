/*
 * Contract for the static input widget's executor over InputSystemStaticInputModel, with a float
 * value set in state or awaited on the device, unit selection, device-type checks and channel
 * selection.
 */
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC4cPwmSdk.Dtos;
using System.Threading.Tasks;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    /// <summary>
    /// ViewExecutor interface for the input system static input Widget.
    /// </summary>
    public interface IInputSystemStaticInputViewExecutor : IWidgetViewExecutor<InputSystemStaticInputModel>
    {
        Task ReadValuesFromDevice();
        /// <summary>
        /// omitRealTIme is optional and defaults to false.
        /// </summary>
        Task ChangeValueInDeviceAsync(float value, bool isValid, bool omitRealTIme = false);
        void ChangeValueInState(float value);

        void SelectionChanged(EICC4cPwmUnitType selectedOption);

        void SetValuesToDevice();

        bool IsUnknownDevice();
        Task ReadCurrentFromDevice();
        void SetChannel(EIcc4CInputSystemChannel channel);
        bool IsXpr();
    }
}
