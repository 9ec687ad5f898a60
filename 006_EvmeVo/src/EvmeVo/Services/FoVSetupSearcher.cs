/*
 * Builds field-of-view setup candidates: one setup for each combination of driver, GenICam camera
 * and MR-E-2 board, with serial drivers first and then Ethernet drivers. Setup numbers continue
 * upward from availableSetupNumber across both loops, so list order matches numbering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EvmeVo.Dtos;
using EvmeVo.Resources.Localization;
using OptoProductModuleApi;
using OptoProductModuleApi.Dtos;
using OptoProductModuleApi.Device;

namespace EvmeVo.Services
{
    public class FoVSetupSearcher : ISetupSearcher
    {
        public async Task<List<SetupDetailDto>> GetSetups(List<DeviceDetailDto> comportDevices, List<EthernetDeviceDetailDto> ethernetDevices, long availableSetupNumber)
        {
            var gardasoftComDevices = comportDevices.Where(device => device.ElectronicItem.Properties.Type.Type == "Gardasoft-Driver" || device.ElectronicItem.Properties.Type.Type == "ElE4Driver");
            var gardasoftEthernetDevices = ethernetDevices.Where(device => device.ElectronicItem.Properties.Type.Type == "Gardasoft-Driver");
            var ethCameras = ethernetDevices.Where(device => device.ElectronicItem.Properties.Type.Type == "GenICamCamera").ToList();
            var mre2Boards = comportDevices.Where(device => device.ElectronicItem.Properties.Type.Type == "MR-E-2").ToList();
            var setupList = new List<SetupDetailDto>();
            // With c drivers, e cameras and b boards, this loop adds c*e*b setups; for example, 1
            // driver, 2 cameras and 1 board starting from 5 give setups numbered 6 and 7.
            foreach (var gardasoft in gardasoftComDevices)
            {
                foreach (var ethCamera in ethCameras)
                {
                    foreach (var mre2Board in mre2Boards)
                    {
                        // The serial driver is listed with the board among serial devices, and the
                        // camera alone among Ethernet devices. The name argument is evaluated
                        // before the properties argument, so its pre-increment fixes the number
                        // that the serial string then reuses.
                        setupList.Add(new SetupDetailDto(
                            new List<EthernetDeviceDetailDto> { ethCamera }, new List<DeviceDetailDto> { gardasoft, mre2Board },
                            new ElectronicItemState(
                                $"{Localization.FovSetupName} ({++availableSetupNumber})", new ElectronicProperties(new ElectronicType("FoVSetup"), $"FoVSetup{availableSetupNumber},{ethCamera.ElectronicItem.Properties.SerialNumber},{gardasoft.ElectronicItem.Properties.SerialNumber},{mre2Board.ElectronicItem.Properties.SerialNumber}"), null, true),
                            new List<EvmeVo.Dtos.OtherSetupDevice> { }));
                    }
                }
            }
            foreach (var gardasoft in gardasoftEthernetDevices)
            {
                foreach (var ethCamera in ethCameras)
                {
                    foreach (var mre2Board in mre2Boards)
                    {
                        // Here the driver sits in the Ethernet list beside the camera, leaving
                        // only the board in the serial list. The serial string keeps the same
                        // camera, driver, board order as above.
                        setupList.Add(new SetupDetailDto(new List<EthernetDeviceDetailDto> {  ethCamera, gardasoft }, 
                                                         new List<DeviceDetailDto> {  mre2Board },
                            new ElectronicItemState(
                                $"{Localization.FovSetupName} ({++availableSetupNumber})", new ElectronicProperties(new ElectronicType("FoVSetup"), $"FoVSetup{availableSetupNumber},{ethCamera.ElectronicItem.Properties.SerialNumber},{gardasoft.ElectronicItem.Properties.SerialNumber},{mre2Board.ElectronicItem.Properties.SerialNumber}"), null, true),
                            new List<EvmeVo.Dtos.OtherSetupDevice> { }));
                    }
                }
            }
            return setupList;
        }
    }

}
