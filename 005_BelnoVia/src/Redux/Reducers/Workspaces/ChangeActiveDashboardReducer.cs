/*
 * Changes the selected dashboard index when the action's index is in range.
 */
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Workspaces
{
    public class ChangeActiveDashboardReducer : AbstractReducer<ReduxState, SelectedDashboardChangedAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, SelectedDashboardChangedAction action)
        {
            // Only indexes from 0 to Count - 1 are applied. Any other index, such as -1 or Count,
            // returns the original state object unchanged.
            if(action.SelectedDashboardIndex >= 0 && action.SelectedDashboardIndex < state.WorkspaceState.Dashboards.Count)
            {
                var newState = state.Copy();
                newState.WorkspaceState = newState.WorkspaceState.Copy();

                newState.WorkspaceState.SelectedDashboardIndex = action.SelectedDashboardIndex;

                return newState;
            }

            return state;
        }
    }
}
