/*
 * Saves the current horizontal and vertical scroll offsets in the app window state.
 */
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Workspaces
{
    public class SaveScrollPositionReducer : AbstractReducer<ReduxState, SaveScrollPositionAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, SaveScrollPositionAction action)
        {
            var newState = state.Copy();

            newState.AppWindow = newState.AppWindow.Copy();
            // AddSystemToDashboardReducer adds these offsets to a new widget's left and top, so
            // new widgets are placed relative to the saved scroll position.
            newState.AppWindow.ScrollHorizontalOffset = action.ScrollHorizontal;
            newState.AppWindow.ScrollVerticalOffset = action.ScrollVertical;

            return newState;
        }
    }
}
