using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Dialog
{
    /// <summary>
    /// Whether the search of the serial ports has finished.
    /// </summary>
    public class IsSearchComPortsFinishedChangedReducer : AbstractReducer<ReduxState, IsSearchComPortsFinishedChangedAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, IsSearchComPortsFinishedChangedAction action)
        {
            // Root and dialog state are copied first; writing the flag on the state passed in
            // would change the old state too.
            var newState = state.Copy();
            newState.DialogState = newState.DialogState.Copy();
            newState.DialogState.IsComportSearchFinished = action.IsFinished;
            return newState;
        }
    }
}
