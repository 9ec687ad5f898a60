/*
 * Contract for the input signal widget's executor over InputSignalModel, combining real-time and
 * selection toggles, device-type queries, diopter and current limit handling, and channel
 * selection.
 */
using GeneralLensesModule.Mvvm.ViewExecutors;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC4cPwmSdk.Dtos;
using System.Threading.Tasks;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    /// <summary>
    /// ViewExecutor interface for the input signal Widget.
    /// </summary>
    public interface IInputSignalViewExecutor : IDeviceValuesWidgetViewExecutor<InputSignalModel>
    {
        void ToggleRealTime(bool value);
        void SelectionChanged(string value);

        (double Min, double Max) GetMinMaxCurrent();
        bool IsUnknownDevice();
        void ShowNotificationInvalidLimits();

        void AddLimitsConfigurationActionIntoList();
        void SetIsUnknownXpr(bool isUnknownXpr);
        void SetIsConfigurationVisible(bool isConfigurationVisible);
        void EditDiopterMinMax(double minimumDiopter, double maximumDiopter);
        /// <summary>
        /// The only awaitable member of this interface; it yields the diopter pair as a named
        /// tuple.
        /// </summary>
        Task<(double minimumDiopter, double maximumDiopter)> GetMinMaxDiopter();
        void SetMinMaxCurrentInDevice(double minimumCurrent, double maximumCurrent);
        bool IsEcc();
        /// <summary>
        /// Channel selection uses EIcc4CInputSystemChannel, the same setter shape as the other
        /// input system executors.
        /// </summary>
        void SetChannel(EIcc4CInputSystemChannel channel);
    }
}
