/*
 * Adds IDeviceError to the SDK's past channel 0 over-current fault error, returning its localized
 * message on each access.
 */
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Errors;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device.Errors
{
    public class OverCurrentFaultWasOnChannel0DeviceError : OverCurrentFaultWasOnChannel0, IDeviceError
    {
        public string ErrorMessage => Localization.DeviceError_OverCurrentFaultWasOnChannel0DeviceError;
    }
}
