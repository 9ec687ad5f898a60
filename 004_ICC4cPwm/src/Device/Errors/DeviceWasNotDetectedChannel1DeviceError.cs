/*
 * Adds IDeviceError to the SDK's past-tense channel 1 not-detected error, with its localized
 * message read on each ErrorMessage access.
 */
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Errors;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device.Errors
{
    public class DeviceWasNotDetectedChannel1DeviceError :  DeviceWasNotDetectedChannel1, IDeviceError
    {
        public string ErrorMessage => Localization.DeviceError_DeviceWasNotDetectedChannel1DeviceError;
    }
}
