/*
 * Holds the list of systems shown in the toolbox, together with whether that section is expanded.
 */
using System.Collections.Immutable;
using BelnoVia.Dto;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.State
{
    public class DeviceSystemsState : AbstractCopy<DeviceSystemsState>
    {
        public ImmutableList<SystemState> List { get; set; }
        public bool Expanded { get; set; }

        public DeviceSystemsState(ImmutableList<SystemState> list, bool expanded)
        {
            List = list;
            Expanded = expanded;
        }
    }
}
