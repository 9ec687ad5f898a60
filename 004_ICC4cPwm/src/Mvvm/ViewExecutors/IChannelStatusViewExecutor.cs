using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    /// <summary>
    /// ViewExecutor interface for the IChannelStatus Widget.
    /// </summary>
    public interface IChannelStatusViewExecutor : IPeriodicModelUpdateWidgetViewExecutor<ChannelStatusModel>
    {
        /// <summary>
        /// The voltage and current flags are set separately, so each can be switched on its own.
        /// </summary>
        void SetIsVoltageChecked(bool value);
        void SetIsCurrentChecked(bool value);
    }
}
