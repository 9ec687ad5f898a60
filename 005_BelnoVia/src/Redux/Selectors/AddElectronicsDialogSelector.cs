/*
 * Maps the dialog slice of the state into the add-electronics dialog model. It passes the Ethernet
 * devices, setups, COM ports and both search-finished flags straight through without filtering.
 */
using System.Collections.Immutable;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Redux;
using BelnoVia.Dto;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.State;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.Selectors
{
    public class AddElectronicsDialogSelector : AbstractSelector, IAddElectronicsDialogSelector, ISelector<AddElectronicsDialogModel, ReduxState>
    {
        public AddElectronicsDialogModel SelectModel(ReduxState state)
        {
            return new AddElectronicsDialogModel(state.DialogState.EthernetDevices,state.DialogState.IsSearchFinished, state.DialogState.Setups, state.DialogState.ComPorts, state.DialogState.IsComportSearchFinished);
        }
    }
}
