/*
 * Collects device search results for a dialog: the Ethernet devices found, the available setups
 * and the COM ports, with a flag for each search telling whether it has finished.
 */
using System.Collections.Immutable;
using EvmeVo.Dtos;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.State
{
    public class DialogState : AbstractCopy<DialogState>
    {
        /// <summary>
        /// The arguments come in a different order from the properties. Both flags are bool, so
        /// swapping isSearchFinished and isComportSearchFinished still compiles; check their
        /// positions when calling.
        /// </summary>
        public DialogState(
            ImmutableList<EthernetDeviceDetailDto> ethernetDevices,
            bool isSearchFinished, 
            ImmutableList<SetupDetailDto> setups,
            bool isComportSearchFinished, 
            ImmutableList<DeviceDetailDto> comPorts)
        { 
            EthernetDevices         = ethernetDevices;
            IsSearchFinished        = isSearchFinished;
            Setups                  = setups;
            IsComportSearchFinished = isComportSearchFinished;
            ComPorts                = comPorts;
        }
        
        public ImmutableList<EthernetDeviceDetailDto> EthernetDevices { get; set; }
        public bool IsSearchFinished { get; set; }
        /// <summary>
        /// Setups has no finished flag of its own.
        /// </summary>
        public ImmutableList<SetupDetailDto> Setups { get; set; }
        public ImmutableList<DeviceDetailDto> ComPorts { get; set; }
        public bool IsComportSearchFinished { get; set; }
    }
}
