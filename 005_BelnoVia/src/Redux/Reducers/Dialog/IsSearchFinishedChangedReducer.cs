using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Dialog
{
    /// <summary>
    /// Whether the whole search has finished.
    /// </summary>
    public class IsSearchFinishedChangedReducer : AbstractReducer<ReduxState, IsSearchFinishedChangedAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, IsSearchFinishedChangedAction action)
        {
            // Both levels are copied before the write, so the state passed in keeps its old flag.
            var newState = state.Copy();
            newState.DialogState = newState.DialogState.Copy();
            newState.DialogState.IsSearchFinished = action.IsFinished;
            return newState;
        }
    }
}
