using EvmeVo.Dtos;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Adds a connected electronic to the toolbox list.
    /// </summary>
    public class AddElectronicAction : IAction
    {
        public AddElectronicAction(ElectronicItemState electronics)
        {
            Electronics = electronics;
        }

        public ElectronicItemState Electronics { get; }
    }
}
