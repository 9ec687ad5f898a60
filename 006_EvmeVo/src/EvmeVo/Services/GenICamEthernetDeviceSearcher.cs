/*
 * Scans the cameras reachable through the BGAPI2 GenTL system list and returns them as camera
 * detail records, running the blocking scan on a thread-pool task. The scan goes through systems,
 * then their interfaces, then their devices, and opens each level only if it was closed, closing
 * it again afterwards. Each device that opens is recorded once per serial number. When the same
 * serial turns up under a later system, that system is only added to the existing record's
 * producer list. Any exception from the scan is logged and returns an empty list, so devices
 * already found are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BGAPI2;
using log4net;
using EvmeVo.Dtos;
using OptoProductModuleApi;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;

namespace EvmeVo.Services
{
    public class GenICamEthernetDeviceSearcher : IEthernetDeviceSearcher
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Hold the open state of the system and interface being scanned so that only what this
        /// scan opened gets closed; each loop pass overwrites them.
        /// </summary>
        bool _systemWasOpen, _interfaceWasOpen;

        public async Task<List<EthernetDeviceDetailDto>> SearchDevices()
        {
            // Task.Run keeps the synchronous SDK calls off the caller's thread.
            return await Task.Run(() => GetGenICamEthernetDevices());
        }

        private List<EthernetDeviceDetailDto> GetGenICamEthernetDevices()
        {
            Logger.Info("GenICamEthernetDeviceSearcherCamera search started.");
            var ethDevs = new List<EthernetDeviceDetailDto>();
            try
            {
                SystemList.Instance.Refresh();
                foreach (var system in SystemList.Instance.Values)
                {
                    // These two systems are matched by display name and are never opened or
                    // scanned.
                    if (system.DisplayName == "USB3 Vision devices") continue;
                    if (system.DisplayName == "SI GEV TL") continue;
                    _systemWasOpen = system.IsOpen;
                    if (!_systemWasOpen) { system.Open(); }
                    system.Interfaces.Refresh(100);
                    foreach (Interface interf in system.Interfaces.Values)
                    {
                        _interfaceWasOpen = interf.IsOpen;
                        if (!_interfaceWasOpen) { interf.Open(); }
                        interf.Devices.Refresh(200);
                        foreach (BGAPI2.Device device in interf.Devices.Values)
                        {
                            // Devices that are already open, and those whose vendor is
                            // "Gardasoft", are not listed; a device that throws on Open is skipped
                            // without logging.
                            if (!device.IsOpen && device.Vendor != "Gardasoft")
                            {
                                try
                                {
                                    device.Open();
                                }
                                catch (Exception)
                                {
                                    continue;
                                }

                                IpAddressPortPair pair;
                                // Duplicate serial: the cast is valid because this method only
                                // adds EthernetCameraDeviceDetailDto items. The producer switches
                                // to this system only when the device vendor string equals the
                                // system version string; otherwise the first system found stays.
                                if (ethDevs.Any(cam => cam.ElectronicItem.Properties.SerialNumber == device.SerialNumber))
                                {
                                    var presetCamera = (EthernetCameraDeviceDetailDto)ethDevs.First(cam => cam.ElectronicItem.Properties.SerialNumber == device.SerialNumber);
                                    presetCamera.AvailableGenTlProducers.Add(system.DisplayName);
                                    if (device.Vendor == system.Version)
                                    {
                                        presetCamera.GenTlProducer = system.DisplayName;
                                    }
                                    device.Close();
                                    continue;
                                }
                                // Only GEV devices get a dotted IP address; any other transport is
                                // labelled "USB " plus the model. Both use the device Id as the
                                // location.
                                if (device.TLType == "GEV")
                                {
                                    // Reads the IP address from the device node and splits it
                                    // into dotted form from high to low byte; for example
                                    // 0xC0A80001 gives 192.168.0.1.
                                    var ipLong = (long)device.NodeList["GevDeviceIPAddress"].Value;
                                    pair = new IpAddressPortPair(
                                        $"{(ipLong & 0xFF000000) >> 24}.{(ipLong & 0xFF0000) >> 16}.{(ipLong & 0xFF00) >> 8}.{ipLong & 0xFF}",
                                        locationString: device.Id);
                                }
                                else
                                {
                                    pair = new IpAddressPortPair("USB " + device.Model, locationString: device.Id);
                                }

                                // A new record names the camera as vendor plus model and starts
                                // its producer and available-producer list with this system.
                                ethDevs.Add(new EthernetCameraDeviceDetailDto(pair,
                                        new ElectronicItemState(
                                            device.Vendor + " " + device.Model,
                                            new ElectronicProperties(new ElectronicType("GenICamCamera"), device.SerialNumber)),
                                            system.DisplayName, new List<string> { system.DisplayName }));
                                device.Close();
                            }
                        }
                        // Interfaces and systems that were open before the scan are left open.
                        if (!_interfaceWasOpen) { interf.Close(); }
                    }

                    if (!_systemWasOpen) { system.Close(); }
                }
                return ethDevs;
            }
            catch (Exception ex)
            {
                // A failure at any level aborts the whole scan rather than just skipping that
                // system.
                Logger.Error(
                    $"Camera search failed: " + ex.Message, ex);
                return new List<EthernetDeviceDetailDto>();
            }
        }
    }
}
