/*
 * Builds candidate face-detection setups from already-found serial and Ethernet devices plus the
 * DirectShow video inputs on this machine. GetSetups sorts the inputs by type string into driver
 * devices, MR-E-2 boards and GenICam cameras, and picks demo cameras by a name substring. It then
 * runs a serial-driver pass and an Ethernet-driver pass. Each pass crosses every driver with every
 * ordered pair of distinct cameras and every board, once for demo cameras and once for GenICam
 * cameras, and appends to one shared list. The running setup number is passed back from each
 * helper so numbering keeps counting up across passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DirectShowLib;
using log4net;
using EvmeVo.Dtos;
using EvmeVo.Resources.Localization;
using OptoProductModuleApi;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;

namespace EvmeVo.Services
{
    public class FaceDetectionDemoSearcher : ISetupSearcher
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public async Task<List<SetupDetailDto>> GetSetups(List<DeviceDetailDto> comportDevices, List<EthernetDeviceDetailDto> ethernetDevices, long availableSetupNumber)
        {
            Logger.Info("FaceDetectionDemoSearcher FaceDetection search started.");
            // The full list of video inputs is kept because the camera indexes stored in demo
            // setups are positions in this array, not in the filtered list.
            var systemCameras = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
            Logger.Info("FaceDetectionDemoSearcher All cameras:");
            foreach (var item in systemCameras)
            {
                Logger.Info($"{nameof(FaceDetectionDemoSearcher)} {item}");
            }
            // Only cameras whose name contains this substring can take the wide or mirror role;
            // with fewer than two of them, no demo-camera setups are produced.
            var demoCameras = systemCameras.Where(camera => camera.Name.Contains("Novatek UVC Cam")).ToList();
            Logger.Info("FaceDetectionDemoSearcher Demo cameras:");
            foreach (var item in demoCameras)
            {
                Logger.Info($"{nameof(FaceDetectionDemoSearcher)} {item}");
            }
            // Serial drivers can have either of two type strings, while the Ethernet filter below
            // accepts only one. Both driver filters stay lazy and are enumerated only by the pass
            // that uses them.
            var gardasoftComDevices = comportDevices.Where(device => device.ElectronicItem.Properties.Type.Type == "Gardasoft-Driver" || device.ElectronicItem.Properties.Type.Type == "ElE4Driver");
            var gardasoftEthernetDevices = ethernetDevices.Where(device => device.ElectronicItem.Properties.Type.Type == "Gardasoft-Driver");
            var mre2Boards = comportDevices.Where(device => device.ElectronicItem.Properties.Type.Type == "MR-E-2").ToList();
            var ethCameras = ethernetDevices.Where(device => device.ElectronicItem.Properties.Type.Type == "GenICamCamera").ToList();
            var setupList = new List<SetupDetailDto>();
            // The serial pass returns the last number it used, so the Ethernet pass continues from
            // there; starting at 3 with two serial setups (4 and 5), Ethernet setups start at 6.
            availableSetupNumber = AddSetupsWithComGardasoft(availableSetupNumber, gardasoftComDevices, demoCameras, mre2Boards, setupList, systemCameras, ethCameras);
            AddSetupsWithEthernetGardasoft(availableSetupNumber, gardasoftEthernetDevices, demoCameras, mre2Boards, setupList, systemCameras, ethCameras);
            return setupList;
        }

        /// <summary>
        /// For each Ethernet driver, the driver goes into the setup's Ethernet device list: alone
        /// for demo-camera setups, and with both cameras for GenICam setups. The serial list then
        /// holds only the board.
        /// </summary>
        private static void AddSetupsWithEthernetGardasoft(long availableSetupNumber, IEnumerable<EthernetDeviceDetailDto> ethernetGardasoft, List<DsDevice> demoCameras, List<DeviceDetailDto> mre2Boards, List<SetupDetailDto> setupList, DsDevice[] systemCameras, List<EthernetDeviceDetailDto> ethCameras)
        {
            foreach (var gardasoft in ethernetGardasoft)
            {
                availableSetupNumber = IterateDemoCameras(availableSetupNumber, demoCameras, mre2Boards, setupList, systemCameras, gardasoft,
                    () => new List<EthernetDeviceDetailDto> { gardasoft },
                    (board) => new List<DeviceDetailDto> { board });
                availableSetupNumber = IterateEthCameras(availableSetupNumber, mre2Boards, setupList, ethCameras, gardasoft,
                    (camera1, camera2) => new List<EthernetDeviceDetailDto> { gardasoft, camera1, camera2 },
                    (board) => new List<DeviceDetailDto> { board });
            }
        }

        /// <summary>
        /// Works like the Ethernet pass, except the driver goes into the serial device list beside
        /// the board. The Ethernet list is empty for demo-camera setups or holds just the two
        /// cameras for GenICam setups. Returns the last setup number used.
        /// </summary>
        private static long AddSetupsWithComGardasoft(long availableSetupNumber, IEnumerable<DeviceDetailDto> gardasoftDevices, List<DsDevice> demoCameras, List<DeviceDetailDto> mre2Boards, List<SetupDetailDto> setupList, DsDevice[] systemCameras, List<EthernetDeviceDetailDto> ethCameras)
        {
            foreach (var gardasoft in gardasoftDevices)
            {
                availableSetupNumber = IterateDemoCameras(availableSetupNumber, demoCameras, mre2Boards, setupList, systemCameras, gardasoft,
                    () => new List<EthernetDeviceDetailDto>(),
                    (board) => new List<DeviceDetailDto> { gardasoft, board });
                availableSetupNumber = IterateEthCameras(availableSetupNumber, mre2Boards, setupList, ethCameras, gardasoft,
                    (camera1, camera2) => new List<EthernetDeviceDetailDto> { camera1, camera2 },
                    (board) => new List<DeviceDetailDto> { gardasoft, board });
            }
            return availableSetupNumber;
        }

        /// <summary>
        /// Adds one setup per ordered pair of distinct GenICam cameras per board, so n cameras and
        /// b boards yield n*(n-1)*b setups per driver; for example, cameras A and B with one board
        /// give (A,B) and (B,A). The delegates decide which list the driver and board land in. The
        /// counter is raised before use, so the first setup gets availableSetupNumber+1.
        /// </summary>
        private static long IterateEthCameras(long availableSetupNumber, List<DeviceDetailDto> mre2Boards, List<SetupDetailDto> setupList, List<EthernetDeviceDetailDto> ethCameras, IConnectionInterfaceDeviceDetail gardasoft, Func<EthernetDeviceDetailDto, EthernetDeviceDetailDto, List<EthernetDeviceDetailDto>> getEthDevices, Func<DeviceDetailDto, List<DeviceDetailDto>> getComDevices)
        {
            foreach (var iterate1 in ethCameras)
            {
                // Except removes the current camera and also collapses equal items among the rest,
                // so repeated entries in ethCameras do not create extra pairs.
                foreach (var iterate2 in ethCameras.Except(new[] { iterate1 }))
                {
                    foreach (var board in mre2Boards)
                    {
                        availableSetupNumber++;
                        // The serial field packs the setup number, both camera names, the driver
                        // serial and the board serial into one comma-separated string, with the
                        // cameras in pair order.
                        setupList.Add(new SetupDetailDto(getEthDevices(iterate1, iterate2), getComDevices(board),
                            new ElectronicItemState(
                                $"{Localization.FaceDetectionSetupName} ({availableSetupNumber})",
                                new ElectronicProperties(
                                    new ElectronicType("FaceDetectionSetup"),
                                    $"FaceDetectionSetup{availableSetupNumber}," +
                                    $"{iterate1.ElectronicItem.Id.Name},{iterate2.ElectronicItem.Id.Name}," +
                                    $"{gardasoft.ElectronicItem.Properties.SerialNumber},{board.ElectronicItem.Properties.SerialNumber}"
                                ), null, true), new List<EvmeVo.Dtos.OtherSetupDevice>()));
                    }
                }
            }
            return availableSetupNumber;
        }

        /// <summary>
        /// Works like IterateEthCameras but over demo cameras. The first camera of each pair takes
        /// the wide role and the second the mirror role. Each setup also carries both cameras as
        /// extra devices, with their device-path segment and their index.
        /// </summary>
        private static long IterateDemoCameras(long availableSetupNumber, List<DsDevice> demoCameras, List<DeviceDetailDto> mre2Boards, List<SetupDetailDto> setupList, DsDevice[] systemCameras, IConnectionInterfaceDeviceDetail gardasoft, Func<List<EthernetDeviceDetailDto>> getEthDevices, Func<DeviceDetailDto, List<DeviceDetailDto>> getComDevices)
        {
            foreach (var wideCamera in demoCameras)
            {
                foreach (var mirrorCamera in demoCameras.Except(new[] { wideCamera }))
                {
                    // Takes the third '#'-separated segment of the device path as the camera
                    // identifier, so the path needs at least two '#' characters. The split is done
                    // once per pair, before the board loop.
                    var wideCameraPath = wideCamera.DevicePath.Split('#')[2];
                    var mirrorCameraPath = mirrorCamera.DevicePath.Split('#')[2];
                    foreach (var board in mre2Boards)
                    {
                        availableSetupNumber++;
                        // Each extra device stores its camera's position in the full systemCameras
                        // array inside a ComPort. For example, with inputs [built-in, demo A, demo
                        // B], demo A gets 1 and demo B gets 2.
                        setupList.Add(new SetupDetailDto(getEthDevices(), getComDevices(board),
                            new ElectronicItemState(
                                $"{Localization.FaceDetectionSetupName} ({availableSetupNumber})",
                                new ElectronicProperties(
                                    new ElectronicType("FaceDetectionSetup"),
                                    $"FaceDetectionSetup{availableSetupNumber}," +
                                    $"{wideCamera.Name},{mirrorCamera.Name}," +
                                    $"{gardasoft.ElectronicItem.Properties.SerialNumber},{board.ElectronicItem.Properties.SerialNumber}"
                                ), null, true),
                            new List<EvmeVo.Dtos.OtherSetupDevice>
                            {
                                new EvmeVo.Dtos.OtherSetupDevice(
                                    new ElectronicItemState(
                                        "Wide camera: " + wideCamera.Name,
                                        new ElectronicProperties(
                                            new ElectronicType("BasicCamera"),
                                            wideCameraPath )),
                                    new ComPort(systemCameras.ToList().IndexOf(wideCamera))),
                                new EvmeVo.Dtos.OtherSetupDevice(
                                    new ElectronicItemState(
                                        "Mirror camera: " + mirrorCamera.Name,
                                        new ElectronicProperties(
                                            new ElectronicType("BasicCamera"),
                                            mirrorCameraPath)),
                                    new ComPort(systemCameras.ToList().IndexOf(mirrorCamera)))
                            }));
                    }
                }
            }
            return availableSetupNumber;
        }
    }

}
