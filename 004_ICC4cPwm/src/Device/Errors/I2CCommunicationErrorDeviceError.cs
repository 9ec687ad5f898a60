/*
 * Adds IDeviceError to the SDK's I2C communication error, returning its localized message on each
 * access.
 */
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Errors;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device.Errors
{
    public class I2CCommunicationErrorDeviceError: I2CCommunicationError, IDeviceError
    {
        public string ErrorMessage=>Localization.DeviceError_I2CCommunicationError;
    }
}
