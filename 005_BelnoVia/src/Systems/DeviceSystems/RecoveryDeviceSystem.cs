/*
 * Device system type whose only member is the fixed identifier 3003.
 */
using OptoProductModuleApi.Device;

namespace BelnoVia.Systems.DeviceSystems
{
    public class RecoveryDeviceSystem: IDeviceSystem
    {
        public long Id => 3003;
    }
}
