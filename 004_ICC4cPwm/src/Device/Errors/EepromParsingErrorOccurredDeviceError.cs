/*
 * Adds IDeviceError to the SDK's past EEPROM parsing error, returning its localized "occurred"
 * message on each access.
 */
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Errors;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device.Errors
{
    public class EepromParsingErrorOccurredDeviceError : EepromParsingErrorOccurred, IDeviceError
    {
        public string ErrorMessage => Localization.DeviceError_EepromParsingErrorOccurred;
    }
}
