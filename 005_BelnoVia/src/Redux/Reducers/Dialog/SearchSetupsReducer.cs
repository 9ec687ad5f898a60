using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Dialog
{
    /// <summary>
    /// The setups found among the electronics.
    /// </summary>
    public class SearchSetupsReducer : AbstractReducer<ReduxState, SearchSetupsAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, SearchSetupsAction action)
        {
            // Copies down to the dialog state; the found setups replace the earlier list.
            var newState = state.Copy();
            newState.DialogState = newState.DialogState.Copy();
            newState.DialogState.Setups = action.Setups;
            return newState;
        }
    }
}
