/*
 * Contract for the output system widget's executor over OutputSystemModel, keyed by
 * EOutputSignalLinearOutputStage commands, with separate state, device and combined write paths.
 */
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models;
using System.Threading.Tasks;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    public interface IOutputSystemViewExecutor : IWidgetViewExecutor<OutputSystemModel>
    {
        /// <summary>
        /// Awaitable counterpart of ChangeValueInState that adds the isRealTime and isValid flags.
        /// </summary>
        Task ChangeValueInDeviceAsync(EOutputSignalLinearOutputStage command, float value, bool isRealTime, bool isValid);
        void ChangeValueInState(EOutputSignalLinearOutputStage command, float value);
        void ChangeValueInDeviceAndState(EOutputSignalLinearOutputStage command, float value);
        Task GetValuesFromDevice();
        (double Minimum, double Maximum) GetMinMaxCurrent();
        void ToggleOutputDisabled(bool value, bool isRealTime);
        void SetIsRealTimeEnabled(bool value);
    }
}
