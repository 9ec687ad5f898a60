/*
 * Discovers driver units on the network. The base searcher is set up with fixed numbers and a
 * probe payload, and each reply it hands to RecieveMessage is decoded, checked for a fixed prefix,
 * parsed and added once per IP address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using log4net;
using EvmeVo.Dtos;
using OptoProductModuleApi;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;

namespace EvmeVo.Services
{
    public class GardasoftEthernetDeviceSearcher : AbstractEthernetDeviceSearcher, IEthernetDeviceSearcher
    {
        /// <summary>
        /// Port recorded for every found device, whatever port the reply came from.
        /// </summary>
        private int _gardasoftPort = 30313;

        public GardasoftEthernetDeviceSearcher()
            : base(30310, 30311, 2000, new byte[] { 0x47, 0x61, 0x72, 0x64, 0x61, 0x73, 0x6f, 0x66, 0x74, 0x20, 0x53, 0x65, 0x61, 0x72, 0x63, 0x68, 0x00 })
        {
        }
        protected override void RecieveMessage(byte[] receiveBuffer, IPEndPoint from, List<EthernetDeviceDetailDto> deviceList)
        {
            var message = Encoding.UTF8.GetString(receiveBuffer);
            // The whole buffer is decoded as UTF-8; replies without the expected prefix are
            // ignored.
            if (message.StartsWith("Gardasoft"))
            {
                var device = ParseDevice(message, from);
                // Keeps at most one entry per IP address, so a unit that answers twice is listed
                // once.
                if (device != null && deviceList.SingleOrDefault(dev => dev.IpPair.IpAddress == device.IpPair.IpAddress) == null)
                {
                    deviceList.Add(device);
                }
            }
        }

        private EthernetDeviceDetailDto ParseDevice(string receivedString, IPEndPoint from)
        {
            var objects = receivedString.Split(',');
            if (Equals(from.Address.ToString(), "0.0.0.0") || objects.Length <= 2) return null;
            // The third field serves as both display name and serial number; for fields P,Q,R it
            // is R.
            var description = objects[2];
            return new EthernetDeviceDetailDto(new IpAddressPortPair(@from.Address.ToString(), _gardasoftPort), new ElectronicItemState(
                    description,
                    new ElectronicProperties(new ElectronicType("Gardasoft-Driver"), description))
            );
        }
    }
}
