/*
 * Describes one setup: its own electronic item, plus the Ethernet devices, COM-port devices and
 * other devices that belong to it. All of these stay settable after construction.
 */
using System.Collections.Generic;

namespace EvmeVo.Dtos
{
	public class SetupDetailDto
		: IConnectionInterfaceDeviceDetail
	{
		public SetupDetailDto(List<EthernetDeviceDetailDto> ethernetDevices, List<DeviceDetailDto> comDevices,
			ElectronicItemState electronicItem, List<OtherSetupDevice> otherSetupDevices)
		{
			EthernetDevices = ethernetDevices;
			ComDevices = comDevices;
			ElectronicItem = electronicItem;
			OtherSetupDevices = otherSetupDevices;
		}

		public List<EthernetDeviceDetailDto> EthernetDevices { get; set; }
		public List<DeviceDetailDto> ComDevices { get; set; }
		public List<OtherSetupDevice> OtherSetupDevices { get; set; }
		public ElectronicItemState ElectronicItem { get; set; }
	}
}
