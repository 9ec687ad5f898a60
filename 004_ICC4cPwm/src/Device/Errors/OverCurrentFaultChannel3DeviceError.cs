/*
 * Adds IDeviceError to the SDK's channel 3 over-current fault error, returning its localized
 * message on each access.
 */
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Errors;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device.Errors
{
    public class OverCurrentFaultChannel3DeviceError: OverCurrentFaultChannel3 , IDeviceError
    {
        public string ErrorMessage =>Localization.DeviceError_OverCurrentFaultChannel3DeviceError;
    }
}
