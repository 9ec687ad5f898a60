using OptoProductModuleApi.Device;

namespace EvmeVo.Dtos
{
	/// <summary>
	/// A device on a serial port, pairing the port with the electronic item state it belongs to.
	/// </summary>
	public class DeviceDetailDto : IConnectionInterfaceDeviceDetail
	{
		public DeviceDetailDto(IDevicePort port, ElectronicItemState electronicItem)
		{
			Port = port;
			ElectronicItem = electronicItem;
		}

		public IDevicePort Port { get; }
		public ElectronicItemState ElectronicItem { get; set; }
	}
}
