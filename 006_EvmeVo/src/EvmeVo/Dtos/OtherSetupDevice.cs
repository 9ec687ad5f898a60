/*
 * Pairs an electronic item with the device port it was found on. Both stay settable.
 */
using OptoProductModuleApi.Device;

namespace EvmeVo.Dtos
{
	public class OtherSetupDevice
	{
		public OtherSetupDevice(ElectronicItemState electronicItem, IDevicePort deviceInfo)
		{
			ElectronicItem = electronicItem;
			DeviceInfo = deviceInfo;
		}

		public ElectronicItemState ElectronicItem { get; set; }
		public IDevicePort DeviceInfo { get; set; }
	}
}
