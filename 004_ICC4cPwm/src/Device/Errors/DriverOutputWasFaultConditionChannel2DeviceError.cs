/*
 * Adds IDeviceError to the SDK's past channel 2 driver output fault error, using the
 * PwmOutputWasFault resource text, read on each access.
 */
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Errors;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device.Errors
{
    public class DriverOutputWasFaultConditionChannel2DeviceError: DriverOutputWasFaultConditionChannel2 , IDeviceError
    {
        public string ErrorMessage =>Localization.DeviceError_PwmOutputWasFaultConditionChannel2DeviceError;
    }
}
