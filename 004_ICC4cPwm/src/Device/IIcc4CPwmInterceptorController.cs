using ICC4cPwmSdk.Device;

namespace ICC_4c_Pwm.Device
{
    /// <summary>
    /// The board controller as the module registers it for interception.
    /// </summary>
    public interface IIcc4CPwmInterceptorController : IIcc4CPwmDeviceController
    {
    }
}
