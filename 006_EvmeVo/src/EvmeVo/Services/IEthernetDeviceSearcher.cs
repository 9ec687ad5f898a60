/*
 * Contract for an asynchronous search that returns the found ethernet devices.
 */
using EvmeVo.Dtos;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvmeVo.Services
{
    public interface IEthernetDeviceSearcher
    {
        Task<List<EthernetDeviceDetailDto>> SearchDevices();
    }
}
