using EvmeVo.Dtos;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Removes a disconnected electronic from the toolbox list.
    /// </summary>
    public class DisconnectElectronicAction : IAction
    {
        public DisconnectElectronicAction(ElectronicItemState electronic)
        {
            Electronic = electronic;
        }

        public ElectronicItemState Electronic { get; }
    }
}
