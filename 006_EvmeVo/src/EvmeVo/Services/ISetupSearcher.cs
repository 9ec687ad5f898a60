/*
 * Contract for an asynchronous setup search over given port and ethernet device lists plus a long
 * availableSetupNumber.
 */
using EvmeVo.Dtos;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvmeVo.Services
{
    public interface ISetupSearcher
    {
        Task<List<SetupDetailDto>> GetSetups(List<DeviceDetailDto> comportDevices, List<EthernetDeviceDetailDto> ethernetDevices,
            long availableSetupNumber);
    }
}
