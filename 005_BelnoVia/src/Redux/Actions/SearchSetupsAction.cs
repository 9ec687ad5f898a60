using EvmeVo.Dtos;
using System.Collections.Immutable;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// The setups found among the electronics.
    /// </summary>
    public class SearchSetupsAction : IAction
    {
        public SearchSetupsAction(ImmutableList<SetupDetailDto> setups)
        {
            Setups = setups;
        }

        public ImmutableList<SetupDetailDto> Setups { get; }
    }
}
