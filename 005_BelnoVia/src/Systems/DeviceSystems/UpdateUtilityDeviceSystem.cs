/*
 * Device system type whose only member is the fixed identifier 3002.
 */
using OptoProductModuleApi.Device;

namespace BelnoVia.Systems.DeviceSystems
{
    public class UpdateUtilityDeviceSystem : IDeviceSystem
    {
        public long Id => 3002;
    }
}
