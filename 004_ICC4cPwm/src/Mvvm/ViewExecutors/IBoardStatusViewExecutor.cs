/*
 * Contract for the board status widget's executor, extending the periodic-update executor for
 * BoardStatusModel with awaitable device operations and synchronous state and override setters.
 */
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models;
using System.Threading.Tasks;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    /// <summary>
    /// ViewExecutor interface for the board status Widget.
    /// </summary>
    public interface IBoardStatusViewExecutor : IPeriodicModelUpdateWidgetViewExecutor<BoardStatusModel>
    {
        /// <summary>
        /// Awaitable counterpart of SetFrontEndVoltageInState that also takes an isValid flag.
        /// </summary>
        Task SetFrontEndVoltageInDevice(float frontEndVoltage, bool isValid);
        void SetFrontEndVoltageInState(float frontEndVoltage);
        Task ReadNotPeriodicValues();
        void SetDeviceDetectOverride(bool deviceDetectCh0, bool deviceDetectCh1, bool deviceDetectCh2, bool deviceDetectCh3);
    }
}
