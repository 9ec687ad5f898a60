/*
 * Contract for the xpr input signal executor, specialising the general xpr input system executor
 * for XprInputSignalModel with two extra members.
 */
using GeneralModuleUi.Mvvm;
using GeneralXprActuatorsModule.Mvvm.ViewExecutors;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using System.Collections.Concurrent;
using ICC_4c_Pwm.Mvvm.Models;
using ICC4cPwmSdk.Device;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    /// <summary>
    /// ViewExecutor interface for the xpr input signal.
    /// </summary>
    public interface IXprInputSignalViewExecutor : IGeneralXprInputSystemViewExecutor<XprInputSignalModel>
    {
        void IsFromOtherWidget();

        /// <summary>
        /// The trigger type comes from the EExternalTriggerType enum in ICC4cPwmSdk.Device.
        /// </summary>
        void SetSelectedTriggerType(EExternalTriggerType value);
    }
}
