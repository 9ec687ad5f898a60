/*
 * Contract for the control mode widget's executor over ControlModeModel, with one synchronous and
 * one awaitable method, each taking an EIcc4cControlModeSystems value.
 */
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC4cPwmSdk.Dtos;
using System.Threading.Tasks;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    /// <summary>
    /// ViewExecutor interface for the control mode Widget.
    /// </summary>
    public interface IControlModeViewExecutor : IDeviceValuesWidgetViewExecutor<ControlModeModel>
    {
        void SelectedModeChanged(EIcc4cControlModeSystems system);

        Task ChangeControlModeRegister(EIcc4cControlModeSystems system);
    }
}
