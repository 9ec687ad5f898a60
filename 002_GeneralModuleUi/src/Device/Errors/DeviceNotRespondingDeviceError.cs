/*
 * Pairs the core device-not-responding error with a localized message exposed through
 * IDeviceError.
 */
using GeneralModuleCore.Device.Errors;
using GeneralModuleUi.Resources;
using OptoProductModuleApi.Dtos;

namespace GeneralModuleUi.Device.Errors {
    public class DeviceNotRespondingDeviceError : DeviceNotResponding, IDeviceError {
        public string ErrorMessage => Localization.DeviceError_DeviceNotResponding;
    }
}
