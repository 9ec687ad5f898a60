using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EvmeVo.Dtos;
using EvmeVo.Resources.Localization;
using OptoProductModuleApi.Dtos;

namespace EvmeVo.Services
{
    /// <summary>
    /// Builds autofocus setups from one lens driver (a Gardasoft controller, an ElE4 driver or an
    /// ICC-4C board, on a serial port or the network) and one network camera; every combination
    /// gives one setup, numbered on from availableSetupNumber.
    /// </summary>
    public class GenICamGardasoftSetupSearcher : ISetupSearcher
    {
        private static readonly string[] LensDriverTypes = {"Gardasoft-Driver", "ElE4Driver", "ICC-4C"};

        public Task<List<SetupDetailDto>> GetSetups(List<DeviceDetailDto> comportDevices, List<EthernetDeviceDetailDto> ethernetDevices, long availableSetupNumber)
        {
            // Only devices whose type is exactly "GenICamCamera" count as cameras. The list is
            // built once because it is walked again for every driver.
            var cameras = ethernetDevices.Where(device => device.ElectronicItem.Properties.Type.Type == "GenICamCamera").ToList();
            var setupList = new List<SetupDetailDto>();
            foreach (var driver in comportDevices.Where(IsLensDriver))
            {
                foreach (var camera in cameras)
                {
                    // The number is incremented before use, so the first setup gets
                    // availableSetupNumber + 1. For example, 3 with two serial drivers and two
                    // cameras gives setups 4, 5, 6 and 7. Serial-port drivers are numbered before
                    // network ones.
                    setupList.Add(CreateSetup(++availableSetupNumber, new List<EthernetDeviceDetailDto> {camera},
                        new List<DeviceDetailDto> {driver}, driver, camera));
                }
            }

            foreach (var driver in ethernetDevices.Where(IsLensDriver))
            {
                foreach (var camera in cameras)
                {
                    // A network driver goes into the ethernet list next to its camera, and the
                    // serial list stays empty.
                    setupList.Add(CreateSetup(++availableSetupNumber, new List<EthernetDeviceDetailDto> {camera, driver},
                        new List<DeviceDetailDto>(), driver, camera));
                }
            }

            return Task.FromResult(setupList);
        }

        private static bool IsLensDriver(IConnectionInterfaceDeviceDetail device)
        {
            return LensDriverTypes.Contains(device.ElectronicItem.Properties.Type.Type);
        }

        private static SetupDetailDto CreateSetup(long number, List<EthernetDeviceDetailDto> ethernetDevices,
            List<DeviceDetailDto> comDevices, IConnectionInterfaceDeviceDetail driver, IConnectionInterfaceDeviceDetail camera)
        {
            return new SetupDetailDto(ethernetDevices, comDevices,
                new ElectronicItemState($"{Localization.GenICamGardasoftSetupName} ({number})",
                    new ElectronicProperties(new ElectronicType("GenICamGardasoftSetup"),
                        $"GenICamGardasoftSetup{number},{camera.ElectronicItem.Properties.SerialNumber},{driver.ElectronicItem.Properties.SerialNumber}"),
                    null, true),
                new List<OtherSetupDevice>());
        }
    }
}
