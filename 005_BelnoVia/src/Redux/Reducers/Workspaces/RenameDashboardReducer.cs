/*
 * Renames the selected dashboard by replacing it with a new DashboardState that keeps its widget
 * list and Id.
 */
using GeneralModuleUi.Redux;
using BelnoVia.Dto;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Workspaces
{
    public class RenameDashboardReducer : AbstractReducer<ReduxState, RenameItemAction<DashboardModel>>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, RenameItemAction<DashboardModel> action)
        {
            var newState = state.Copy();
            newState.WorkspaceState = newState.WorkspaceState.Copy();
            // The renamed dashboard is always the selected one, since nothing in the action picks
            // another. Width and height are passed as NaN rather than carried over from the old
            // dashboard.
            var newDashboard = new DashboardState(
                action.NewName,
                newState.WorkspaceState.Dashboards[newState.WorkspaceState.SelectedDashboardIndex].WidgetList,
                newState.WorkspaceState.Dashboards[newState.WorkspaceState.SelectedDashboardIndex].Id,
                double.NaN,
                double.NaN);

            // Replace finds the old dashboard by equality and puts the new one in its slot.
            newState.WorkspaceState.Dashboards = newState.WorkspaceState.Dashboards.Replace(
                newState.WorkspaceState.Dashboards[newState.WorkspaceState.SelectedDashboardIndex], newDashboard);
            return newState;
        }
    }
}
