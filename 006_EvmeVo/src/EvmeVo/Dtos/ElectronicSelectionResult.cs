/*
 * Bundles the chosen COM-port device, Ethernet device and setup detail into one result. All three
 * stay settable after construction.
 */
namespace EvmeVo.Dtos
{
	public class ElectronicSelectionResult
	{
		public ElectronicSelectionResult(DeviceDetailDto comPortDevice, EthernetDeviceDetailDto ethernetDevice, SetupDetailDto setup)
		{
			ComPortDevice = comPortDevice;
			EthernetDevice = ethernetDevice;
			Setup = setup;
		}

		public DeviceDetailDto ComPortDevice { get; set; }
		public EthernetDeviceDetailDto EthernetDevice { get; set; }
		public SetupDetailDto Setup { get; set; }
	}
}
