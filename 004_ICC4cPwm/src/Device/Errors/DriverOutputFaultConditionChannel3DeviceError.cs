/*
 * Adds IDeviceError to the SDK's channel 3 driver output fault error; the message comes from the
 * PwmOutput fault resource, read on each access.
 */
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Errors;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device.Errors
{
    public class DriverOutputFaultConditionChannel3DeviceError: DriverOutputFaultConditionChannel3 , IDeviceError
    {
        public string ErrorMessage =>Localization.DeviceError_PwmOutputFaultConditionChannel3DeviceError;
    }
}
