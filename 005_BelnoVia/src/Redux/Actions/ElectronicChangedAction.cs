using EvmeVo.Dtos;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Selects an electronic; null clears the selection.
    /// </summary>
    public class ElectronicChangedAction : IAction
    {
        public ElectronicChangedAction(ElectronicItemState selectedElectronics)
        {
            SelectedElectronics = selectedElectronics;
        }

        public ElectronicItemState SelectedElectronics { get; }
    }
}
