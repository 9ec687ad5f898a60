/*
 * Device system type whose only member is the fixed identifier 2001.
 */
using OptoProductModuleApi.Device;

namespace BelnoVia.Systems.DeviceSystems
{
    public class ProductPropertiesDeviceSystem: IDeviceSystem
    {
        public long Id => 2001;
    }
}
