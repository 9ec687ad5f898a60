/*
 * Device system type whose only member is the fixed identifier 3001.
 */
using OptoProductModuleApi.Device;

namespace BelnoVia.Systems.DeviceSystems
{
    public class ElectronicPropertiesDeviceSystem: IDeviceSystem
    {
        public long Id => 3001;
    }
}
