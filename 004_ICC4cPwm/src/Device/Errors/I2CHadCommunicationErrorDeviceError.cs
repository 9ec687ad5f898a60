/*
 * Adds IDeviceError to the SDK's past I2C communication error, returning the localized "occurred"
 * message on each access.
 */
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Errors;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device.Errors
{
    public class I2CHadCommunicationErrorDeviceError : I2CHadCommunicationError, IDeviceError
    {
        public string ErrorMessage => Localization.DeviceError_I2CCommunicationErrorOccured;
    }
}
