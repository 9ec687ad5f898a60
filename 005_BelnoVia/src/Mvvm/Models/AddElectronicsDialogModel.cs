/*
 * Snapshot of the add-electronics dialog: discovered Ethernet devices, COM ports and setups as
 * immutable lists, plus search completion flags. The lists cannot be altered in place, but every
 * property can be reassigned to a new list.
 */
using System.Collections.Immutable;
using EvmeVo.Dtos;

namespace BelnoVia.Mvvm.Models
{
    public class AddElectronicsDialogModel
    {
        public AddElectronicsDialogModel(
            ImmutableList<EthernetDeviceDetailDto> ethernetDevices,
            bool isSearchFinished,
            ImmutableList<SetupDetailDto> setups,
            ImmutableList<DeviceDetailDto> dialogStateComPorts,
            bool isComportsSearchFinished
            )
        {
            EthernetDevices = ethernetDevices;
            IsSearchFinished = isSearchFinished;
            Setups = setups;
            ComPorts = dialogStateComPorts;
            IsComportsSearchFinished = isComportsSearchFinished;
        }

        public ImmutableList<DeviceDetailDto> ComPorts { get; set; }

        public ImmutableList<EthernetDeviceDetailDto> EthernetDevices { get; set; }

        /// <summary>
        /// Kept apart from IsComportsSearchFinished, so the COM port search can finish at a
        /// different time from this one.
        /// </summary>
        public bool IsSearchFinished { get; set; }

        public ImmutableList<SetupDetailDto> Setups { get; set; }

        public bool IsComportsSearchFinished { get; set; }
    }
}
