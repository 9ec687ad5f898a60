/*
 * Adds IDeviceError to the SDK's sensor out-of-range error, returning its localized message on
 * each access.
 */
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Errors;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device.Errors
{
    public class SensorOutOfRangeDeviceError: SensorOutOfRange, IDeviceError
    {
        public string ErrorMessage=>Localization.DeviceError_SensorOutOfRange;
    }
}
