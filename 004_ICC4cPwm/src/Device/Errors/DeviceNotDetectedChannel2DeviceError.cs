/*
 * Adds IDeviceError to the SDK's channel 2 not-detected error, reading a localized message on each
 * ErrorMessage access.
 */
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Errors;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device.Errors
{
    public class DeviceNotDetectedChannel2DeviceError : DeviceNotDetectedChannel2, IDeviceError
    {
        public string ErrorMessage => Localization.DeviceError_DeviceNotDetectedChannel2DeviceError;
    }
}
