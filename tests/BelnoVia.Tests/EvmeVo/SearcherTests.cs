/*
 * Exercises each device searcher on its own, without starting the program. The setup searchers get
 * hand-built COM and Ethernet lists and a starting number. The GenICam searcher reads producers
 * placed in the static SystemList, and the face-detection searcher reads the static DirectShow
 * device table. The UDP searchers are answered by a responder on the loopback address. Com and
 * Ethernet give each record the same string as id and serial, so the serials in the expected setup
 * names trace straight back to the inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BGAPI2;
using DirectShowLib;
using EvmeVo.Dtos;
using EvmeVo.Services;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using Xunit;

namespace BelnoVia.Tests.EvmeVo
{
    [Collection("Core loader")]
    public class SearcherTests
    {
        /// <summary>
        /// Every COM record sits on port 1, so only type and serial tell them apart.
        /// </summary>
        private static DeviceDetailDto Com(string type, string serial) =>
            new DeviceDetailDto(new ComPort(1), new ElectronicItemState(serial, new ElectronicProperties(new ElectronicType(type), serial)));

        private static EthernetDeviceDetailDto Ethernet(string type, string serial) =>
            new EthernetDeviceDetailDto(new IpAddressPortPair("127.0.0.1", 1), new ElectronicItemState(serial, new ElectronicProperties(new ElectronicType(type), serial)));

        [Fact]
        public async Task FoVSetupsCombineEachControllerCameraAndBoardNumberedOn()
        {
            // The last argument is the number counting starts after: with 4 the setups are
            // numbered 5 and 6. One camera, two lens drivers (one COM, one Ethernet) and one board
            // give two setups, and the I1 controller in the COM list takes no part.
            var setups = await new FoVSetupSearcher().GetSetups(
                new List<DeviceDetailDto> {Com("Gardasoft-Driver", "G1"), Com("MR-E-2", "B1"), Com("ICC-4C", "I1")},
                new List<EthernetDeviceDetailDto> {Ethernet("GenICamCamera", "C1"), Ethernet("Gardasoft-Driver", "G2")}, 4);

            Assert.Equal(new[] {"FoVSetup5,C1,G1,B1", "FoVSetup6,C1,G2,B1"}, setups.Select(setup => setup.ElectronicItem.Properties.SerialNumber));
            // ComDevices lists only the COM members, driver before board; the camera is kept
            // elsewhere.
            Assert.Equal(new[] {"G1", "B1"}, setups[0].ComDevices.Select(device => device.ElectronicItem.Properties.SerialNumber));
            Assert.True(setups.All(setup => setup.ElectronicItem.IsSetup && setup.ElectronicItem.Properties.Type.Type == "FoVSetup"));
        }

        [Fact]
        public async Task FaceDetectionDemoSetupsPairTheDemoVideoInputsWithEachBoard()
        {
            // Three inputs, of which the expected setups use only the second and third, so the
            // first is left out by the searcher.
            DsDevice.Devices[FilterCategory.VideoInputDevice] = new List<DsDevice>
            {
                new DsDevice("Laptop camera", @"\\?\usb#vid_0001#laptop#{guid}"),
                new DsDevice("Novatek UVC Cam A", @"\\?\usb#vid_0002#camA#{guid}"),
                new DsDevice("Novatek UVC Cam B", @"\\?\usb#vid_0002#camB#{guid}"),
            };

            // Each ordering of the two demo inputs gives one setup; with a start of 0 they are
            // numbered 1 and 2, and the COM driver and board join both.
            var setups = await new FaceDetectionDemoSearcher().GetSetups(
                new List<DeviceDetailDto> {Com("ElE4Driver", "E1"), Com("MR-E-2", "B1")}, new List<EthernetDeviceDetailDto>(), 0);

            Assert.Equal(new[] {"FaceDetectionSetup1,Novatek UVC Cam A,Novatek UVC Cam B,E1,B1", "FaceDetectionSetup2,Novatek UVC Cam B,Novatek UVC Cam A,E1,B1"},
                setups.Select(setup => setup.ElectronicItem.Properties.SerialNumber));
            var cameras = setups[0].OtherSetupDevices;
            // The serials come from the device paths, not the display names.
            Assert.Equal(new[] {"camA", "camB"}, cameras.Select(camera => camera.ElectronicItem.Properties.SerialNumber));
            // A camera's port is its index among all video inputs.
            Assert.Equal(new[] {1, 2}, cameras.Select(camera => ((ComPort) camera.DeviceInfo).Number));
        }

        [Fact]
        public async Task GenICamGardasoftSetupsPairEachLensDriverWithEachCamera()
        {
            // With a start of 2 the setups are numbered 3 and 4; both the COM I1 controller and
            // the Ethernet driver pair with the camera, while the board gives no setup.
            var setups = await new GenICamGardasoftSetupSearcher().GetSetups(
                new List<DeviceDetailDto> {Com("ICC-4C", "I1"), Com("MR-E-2", "B1")},
                new List<EthernetDeviceDetailDto> {Ethernet("GenICamCamera", "C1"), Ethernet("Gardasoft-Driver", "G1")}, 2);

            Assert.Equal(new[] {"GenICamGardasoftSetup3,C1,I1", "GenICamGardasoftSetup4,C1,G1"}, setups.Select(setup => setup.ElectronicItem.Properties.SerialNumber));
            // When both members are Ethernet devices, EthernetDevices lists both, camera first.
            Assert.Equal(new[] {"C1", "G1"}, setups[1].EthernetDevices.Select(device => device.ElectronicItem.Properties.SerialNumber));
        }

        [Fact]
        public async Task GenICamSearchGivesEachCameraOfAnInterfaceItsOwnAddressAndClosesOneFoundTwice()
        {
            var system = new BGAPI2.System {DisplayName = "GEV producer", Version = "Vendor"};
            var gigE = new Interface();
            system.Interfaces["eth0"] = gigE;
            foreach (var (id, address) in new[] {("cam1", 0xC0A80001L), ("cam2", 0xC0A80002L)})
            {
                var camera = new BGAPI2.Device {Id = id, Vendor = "Vendor", Model = "M", SerialNumber = id, TLType = "GEV"};
                camera.NodeList["GevDeviceIPAddress"] = new Node {Value = address};
                gigE.Devices[id] = camera;
            }

            SystemList.Instance["GEV producer"] = system;
            // A second producer sees cam1 again.
            var other = new BGAPI2.System {DisplayName = "Other producer"};
            var again = new BGAPI2.Device {Id = "cam1", Vendor = "Vendor", Model = "M", SerialNumber = "cam1", TLType = "GEV"};
            other.Interfaces["eth0"] = new Interface {Devices = {["cam1"] = again}};
            SystemList.Instance["Other producer"] = other;
            try
            {
                // Three devices are listed but two cameras are expected: the second cam1 merges
                // into the first, which then names both producers, and the device found twice must
                // be left closed.
                var cameras = await new GenICamEthernetDeviceSearcher().SearchDevices();

                Assert.Equal(new[] {"192.168.0.1", "192.168.0.2"}, cameras.Select(camera => camera.IpPair.IpAddress));
                Assert.All(cameras, camera => Assert.Equal("GenICamCamera", camera.ElectronicItem.Properties.Type.Type));
                Assert.Equal(new[] {"GEV producer", "Other producer"}, ((EthernetCameraDeviceDetailDto) cameras[0]).AvailableGenTlProducers);
                Assert.False(again.IsOpen);
            }
            finally
            {
                SystemList.Instance.Clear();
            }
        }

        /// <summary>
        /// Answers the first search that reaches the port on this machine, a moment later as a
        /// device would.
        /// </summary>
        private static async Task<List<EthernetDeviceDetailDto>> SearchWithResponder(IEthernetDeviceSearcher searcher, int port, string answer)
        {
            // Binding before the search starts means the port already listens when the request
            // arrives; disposing the client frees the port for the next test.
            using (var responder = new UdpClient(new IPEndPoint(IPAddress.Loopback, port)))
            {
                var search = searcher.SearchDevices();
                // The reply goes back to whatever endpoint sent the request.
                var request = await responder.ReceiveAsync();
                // Replying 200 ms late shows the search must keep listening after it sends, and
                // the search is awaited only after the reply.
                await Task.Delay(200);
                var reply = Encoding.ASCII.GetBytes(answer);
                await responder.SendAsync(reply, reply.Length, request.RemoteEndPoint);
                return await search;
            }
        }

        [Fact]
        public async Task GardasoftSearchFindsTheControllerThatAnswers()
        {
            // The reply's third comma-separated field becomes the serial, and the device gets port
            // 30313, not the port searched on.
            var devices = await SearchWithResponder(new GardasoftEthernetDeviceSearcher(), 30311, "Gardasoft,RT,SNAB75369");

            var device = Assert.Single(devices);
            Assert.Equal("127.0.0.1", device.IpPair.IpAddress);
            Assert.Equal(30313, ((IpAddressPortPair) device.IpPair).Port);
            Assert.Equal("SNAB75369", device.ElectronicItem.Properties.SerialNumber);
        }

        [Fact]
        public async Task Icc4CSearchFindsTheBoardAtItsUdpPort()
        {
            // Here the reply's first field is the type and its last, 5000, the port the device is
            // given.
            var devices = await SearchWithResponder(new Icc4CEthernetDeviceSearcher(), 30321, "ICC-4C,ICC4C123,5000");

            var device = Assert.Single(devices);
            Assert.Equal(5000, ((IpAddressPortPair) device.IpPair).Port);
            Assert.Equal(new ElectronicType("ICC-4C"), device.ElectronicItem.Properties.Type);
        }
    }
}
