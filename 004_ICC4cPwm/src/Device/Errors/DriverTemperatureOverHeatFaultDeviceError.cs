/*
 * Adds IDeviceError to the SDK's driver overheat fault error, returning the localized over-heat
 * message on each access.
 */
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Errors;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device.Errors
{
    public class DriverTemperatureOverHeatFaultDeviceError: DriverTemperatureOverHeatFault, IDeviceError
    {
        public string ErrorMessage=>Localization.DeviceError_TempOverHeatDeviceError;
    }
}
