using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Dialog
{
    /// <summary>
    /// The electronics found on the serial ports.
    /// </summary>
    public class SearchComPortsReducer : AbstractReducer<ReduxState, SearchComPortsAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, SearchComPortsAction action)
        {
            // Copies the path down to the dialog state; the new list replaces the old one.
            var newState = state.Copy();
            newState.DialogState = newState.DialogState.Copy();
            newState.DialogState.ComPorts = action.ComPorts;
            return newState;
        }
    }
}
