using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Dialog
{
    /// <summary>
    /// The electronics found on the network.
    /// </summary>
    public class SearchEthernetDevicesReducer : AbstractReducer<ReduxState, SearchEthernetDevicesAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, SearchEthernetDevicesAction action)
        {
            // Copies root and dialog state, then replaces the network result rather than merging
            // with it.
            var newState = state.Copy();
            newState.DialogState = newState.DialogState.Copy();
            newState.DialogState.EthernetDevices = action.EthernetDevices;
            return newState;
        }
    }
}
