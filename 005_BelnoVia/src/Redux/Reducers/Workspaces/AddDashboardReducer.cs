/*
 * Appends a new empty dashboard with the action's header and Id and makes it the selected one.
 */
using System.Collections.Immutable;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Workspaces
{
    public class AddDashboardReducer : AbstractReducer<ReduxState, AddDashboardAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, AddDashboardAction action)
        {
            var newState = state.Copy();
            newState.WorkspaceState = newState.WorkspaceState.Copy();

            var widgetStateList = ImmutableList<WidgetWrapperState>.Empty;
            // The widget list starts empty, and width and height start as NaN.
            newState.WorkspaceState.Dashboards = newState.WorkspaceState.Dashboards.Add(new DashboardState(action.DashboardHeader, widgetStateList, action.DashboardId, double.NaN, double.NaN));
            // The new dashboard is last, so with three existing dashboards the selection becomes
            // index 3.
            newState.WorkspaceState.SelectedDashboardIndex = newState.WorkspaceState.Dashboards.Count - 1;
            return newState;
        }
    }
}
