/*
 * Holder keyed by EntityId that stores device controllers, with a lookup that returns the
 * controller for one electronic id.
 */
using GeneralModuleUi.Holders;
using ICC4cPwmSdk.Device;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Holders
{
    public interface IIcc4CPwmDeviceControllerHolder:IHolder<EntityId,IIcc4CPwmDeviceController>
    {
        IIcc4CPwmDeviceController GetController(EntityId electronicId);
        
    }
}
