using EvmeVo.Dtos;
using System.Collections.Immutable;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// The electronics found on the network.
    /// </summary>
    public class SearchEthernetDevicesAction : IAction
    {
        /// <summary>
        /// The reducer replaces the earlier network result with this list; it doesn't merge them.
        /// </summary>
        public SearchEthernetDevicesAction(ImmutableList<EthernetDeviceDetailDto> ethernetDevices)
        {
            EthernetDevices = ethernetDevices;
        }

        public ImmutableList<EthernetDeviceDetailDto> EthernetDevices { get; }
    }
}
