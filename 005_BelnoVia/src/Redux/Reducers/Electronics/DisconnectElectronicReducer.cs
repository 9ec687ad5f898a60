using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Electronics
{
    /// <summary>
    /// Takes a disconnected electronic out of the list; the selection is changed by the action
    /// sent with it.
    /// </summary>
    public class DisconnectElectronicReducer : AbstractReducer<ReduxState, DisconnectElectronicAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, DisconnectElectronicAction action)
        {
            var newState = state.Copy();
            newState.ToolboxState = newState.ToolboxState.Copy();
            newState.ToolboxState.Electronics = newState.ToolboxState.Electronics.Copy();
            newState.ToolboxState.Electronics.List = newState.ToolboxState.Electronics.List.Remove(action.Electronic);
            return newState;
        }
    }
}
