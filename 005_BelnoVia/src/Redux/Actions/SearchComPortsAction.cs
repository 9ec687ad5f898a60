using EvmeVo.Dtos;
using System.Collections.Immutable;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// The electronics found on the serial ports.
    /// </summary>
    public class SearchComPortsAction : IAction
    {
        public SearchComPortsAction(ImmutableList<DeviceDetailDto> comPorts)
        {
            ComPorts = comPorts;
        }

        public ImmutableList<DeviceDetailDto> ComPorts { get; }
    }
}
