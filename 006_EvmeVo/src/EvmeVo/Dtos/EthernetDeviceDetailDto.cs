/*
 * Pairs an IP address and port with the electronic item reached there, as a connection-interface
 * device detail.
 */
using OptoProductModuleApi.Device;

namespace EvmeVo.Dtos
{
	public class EthernetDeviceDetailDto : IConnectionInterfaceDeviceDetail
	{
		public IIpAddressPortPair IpPair { get; set; }
		public ElectronicItemState ElectronicItem { get; set; }

		public EthernetDeviceDetailDto(IIpAddressPortPair ipPair, ElectronicItemState electronicItem)
		{
			IpPair = ipPair;
			ElectronicItem = electronicItem;
		}
	}
}
