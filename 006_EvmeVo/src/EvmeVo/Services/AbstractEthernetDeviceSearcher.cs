/*
 * Finds devices on the local network over UDP. A search message goes out from every local IPv4
 * address, and replies are gathered until the receive times out. SearchDevices runs the blocking
 * work on the thread pool. GetEthernetDeviceDetails binds the listening socket, calls
 * SendUdpSearchPacket, then passes each reply to the subclass's RecieveMessage, which adds to the
 * one result list shared across all replies. Subclasses supply the ports, timeout and message
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using EvmeVo.Dtos;

namespace EvmeVo.Services
{
    public abstract class AbstractEthernetDeviceSearcher
    {
        private readonly int _sourcePort;
        private readonly int _destinationPort;
        /// <summary>
        /// Receive timeout in milliseconds on the listening socket. It is what normally ends the
        /// receive loop, since the loop stops on the first exception; with Socket a value of 0
        /// means no timeout, so the loop would wait for replies indefinitely.
        /// </summary>
        private readonly int _clientReceiveTimeout;
        /// <summary>
        /// Sent unchanged as the payload of every search packet, with its full array length.
        /// </summary>
        private readonly byte[] _searchMessage;

        /// <summary>
        /// Where the search packet goes: the setting EthernetSearchAddress, by default the
        /// broadcast address.
        /// </summary>
        private static IPAddress SearchAddress =>
            IPAddress.Parse(ConfigurationManager.AppSettings["EthernetSearchAddress"] ?? IPAddress.Broadcast.ToString());

        protected AbstractEthernetDeviceSearcher(int sourcePort, int destinationPort, int clientReceiveTimeout, byte[] searchMessage)
        {
            _sourcePort = sourcePort;
            _destinationPort = destinationPort;
            _clientReceiveTimeout = clientReceiveTimeout;
            _searchMessage = searchMessage;
        }

        public async Task<List<EthernetDeviceDetailDto>> SearchDevices()
        {
            return await Task.Run(() =>
            {
                var deviceList = GetEthernetDeviceDetails();

                return deviceList;
            });
        }

        private List<EthernetDeviceDetailDto> GetEthernetDeviceDetails()
        {
            var udpClient = new UdpClient {Client = {ReceiveTimeout = _clientReceiveTimeout}};
            try
            {
                // The socket is bound to the source port before any packet goes out, so replies
                // sent back to that port are already being listened for.
                udpClient.Client.Bind(new IPEndPoint(IPAddress.Any, _sourcePort));
                var remoteEndPoint = new IPEndPoint(0, 0);

                var deviceList = new List<EthernetDeviceDetailDto>();

                SendUdpSearchPacket();

                // Loops until Receive throws, normally when the timeout elapses after the last
                // reply. An exception thrown by RecieveMessage also ends the search, keeping
                // whatever was collected so far.
                while (true)
                {
                    try
                    {
                        var receiveBuffer = udpClient.Receive(ref remoteEndPoint);
                        RecieveMessage(receiveBuffer, remoteEndPoint, deviceList);
                    }
                    catch (Exception)
                    {
                        udpClient.Dispose();
                        return deviceList;
                    }
                }
            }
            catch (Exception)
            {
                // A failure before the loop, such as binding or sending, yields an empty list
                // rather than partial results.
                return new List<EthernetDeviceDetailDto>();
            }
        }

        private void SendUdpSearchPacket()
        {
            // Sends one packet per local IPv4 address, each from its own short-lived client bound
            // to that address and the source port, so the search goes out through every interface.
            foreach (var ipAddress in GetLocalIpAddresses())
            {
                var localEp = new IPEndPoint(IPAddress.Parse(ipAddress), _sourcePort);
                var remoteEp = new IPEndPoint(SearchAddress, _destinationPort);

                var udpClient = new UdpClient(localEp);

                udpClient.Send(_searchMessage, _searchMessage.Length, remoteEp);
                udpClient.Dispose();
            }
        }

        /// <summary>
        /// Resolves the host's own name and keeps only IPv4 addresses; IPv6 entries are skipped.
        /// </summary>
        private IEnumerable<string> GetLocalIpAddresses()
        {
            var localIPs = Dns.GetHostEntry(Dns.GetHostName());
            foreach (var addr in localIPs.AddressList)
            {
                if (addr.AddressFamily == AddressFamily.InterNetwork)
                {
                    yield return addr.ToString();
                }
            }
        }

        /// <summary>
        /// Called once per received datagram with the sender's endpoint; implementations add any
        /// device they recognise to deviceList.
        /// </summary>
        protected abstract void RecieveMessage(byte[] receiveBuffer, IPEndPoint from, List<EthernetDeviceDetailDto> deviceList);
    }
}
