/*
 * Adds IDeviceError to the SDK's channel 1 driver output fault error; the message comes from the
 * PwmOutput fault resource, read on each access.
 */
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Errors;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device.Errors
{
    public class DriverOutputFaultConditionChannel1DeviceError: DriverOutputFaultConditionChannel1 , IDeviceError
    {
        public string ErrorMessage =>Localization.DeviceError_PwmOutputFaultConditionChannel1DeviceError;
    }
}
