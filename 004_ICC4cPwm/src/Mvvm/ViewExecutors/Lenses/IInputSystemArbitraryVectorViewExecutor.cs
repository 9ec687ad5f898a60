/*
 * Contract for the arbitrary vector widget's executor, plotting FocalWaveformDataRow rows for
 * InputSystemArbitraryVectorModel. It covers device upload, sample frequency in state and on
 * device, the running toggle, current and focal power limits, import, export, unit and channel.
 */
using GeneralLensesModule.Dtos;
using GeneralLensesModule.Mvvm.ViewExecutors;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC4cPwmSdk.Dtos;
using System.Threading.Tasks;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    public interface IInputSystemArbitraryVectorViewExecutor : IFocalSystemGridPlotViewExecutor<InputSystemArbitraryVectorModel, FocalWaveformDataRow>
    {
        Task SetToDevice(bool isProMode);
        void ToggleEditVisibility();
        /// <summary>
        /// Awaitable device-side sample frequency write taking isRealTime and isValid;
        /// ChangeSampleFrequencyState is its synchronous state counterpart.
        /// </summary>
        Task ChangeSampleFrequencyDevice(float value, bool isRealTime, bool isValid);
        void ChangeSampleFrequencyState(float value);
        Task ToggleRunning(bool isRunning);
        Task<float> GetMinimalSampleFrequencyFromDevice();
        Task<float> GetMaximalSampleFrequencyFromDevice();
        void SetMinAndMaxCurrent(double minCurrent, double maxCurrent);
        void SetMinAndMaxFocalPower(double minDiopter, double maxDiopter);
        void ImportValues();
        void ExportValues();
        void UnitChanged(EICC4cPwmUnitType selectedOption);
        void RealTimeChanged();
        void SetChannel(EIcc4CInputSystemChannel channel);
    }
}
