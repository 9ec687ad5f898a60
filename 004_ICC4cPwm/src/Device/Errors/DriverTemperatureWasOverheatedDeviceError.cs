/*
 * Adds IDeviceError to the SDK's past driver overheat error, returning the localized
 * was-overheated message on each access.
 */
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Errors;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device.Errors
{
    public class DriverTemperatureWasOverheatedDeviceError: DriverTemperatureWasOverheated, IDeviceError
    {
        public string ErrorMessage =>Localization.DeviceError_TempWasOverHeatDeviceError;
    }
}
