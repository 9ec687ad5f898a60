/*
 * Extends the Ethernet device detail with the chosen GenTL producer and the list of producers
 * available to choose from. The address pair and item go to the base constructor.
 */
using OptoProductModuleApi.Device;
using System.Collections.Generic;

namespace EvmeVo.Dtos
{
	public class EthernetCameraDeviceDetailDto : EthernetDeviceDetailDto
	{
		public string GenTlProducer { get; set; }
		public List<string> AvailableGenTlProducers { get; set; }

		public EthernetCameraDeviceDetailDto(IIpAddressPortPair ipPair, ElectronicItemState electronicItem, string genTlProducer, List<string> availableGenTlProducers)
			: base(ipPair, electronicItem)
		{
			GenTlProducer = genTlProducer;
			AvailableGenTlProducers = availableGenTlProducers;
		}
	}
}
