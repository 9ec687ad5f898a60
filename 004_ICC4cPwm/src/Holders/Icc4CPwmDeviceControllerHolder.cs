/*
 * Keeps device controllers keyed by entity id in the inherited holder store; GetController simply
 * returns the inherited Get lookup.
 */
using GeneralModuleUi.Holders;
using ICC4cPwmSdk.Device;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Holders
{
    public class Icc4CPwmDeviceControllerHolder : AbstractHolder<EntityId, IIcc4CPwmDeviceController>, IIcc4CPwmDeviceControllerHolder
    {
        public IIcc4CPwmDeviceController GetController(EntityId electronicId)
        {
            return Get(electronicId);
        }
    }
}
