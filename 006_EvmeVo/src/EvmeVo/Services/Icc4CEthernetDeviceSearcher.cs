using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using EvmeVo.Dtos;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;

namespace EvmeVo.Services
{
    /// <summary>
    /// Finds ICC-4C boards on the network: a board answers the search with
    /// "ICC-4C,&lt;serial number&gt;,&lt;UDP port&gt;" and is reached at its address on that port.
    /// </summary>
    public class Icc4CEthernetDeviceSearcher : AbstractEthernetDeviceSearcher, IEthernetDeviceSearcher
    {
        public Icc4CEthernetDeviceSearcher()
            : base(30320, 30321, 2000, Encoding.ASCII.GetBytes("ICC-4C Search\0"))
        {
        }

        protected override void RecieveMessage(byte[] receiveBuffer, IPEndPoint from, List<EthernetDeviceDetailDto> deviceList)
        {
            var fields = Encoding.UTF8.GetString(receiveBuffer).TrimEnd('\0').Split(',');
            var address = from.Address.ToString();
            if (fields.Length < 3 || fields[0] != "ICC-4C" || !int.TryParse(fields[2], out var port)
                || deviceList.Any(device => device.IpPair.IpAddress == address))
                return;

            deviceList.Add(new EthernetDeviceDetailDto(new IpAddressPortPair(address, port),
                new ElectronicItemState(fields[1], new ElectronicProperties(new ElectronicType("ICC-4C"), fields[1]))));
        }
    }
}
