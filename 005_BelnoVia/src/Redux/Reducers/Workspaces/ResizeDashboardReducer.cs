/*
 * Stores a new width and height on the dashboard with the action's Id, rebuilding it with its
 * name, widgets and Id unchanged.
 */
using System.Linq;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Workspaces
{
    public class ResizeDashboardReducer : AbstractReducer<ReduxState, ResizeDashboardAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, ResizeDashboardAction action)
        {
            var newState = state.Copy();
            newState.WorkspaceState = newState.WorkspaceState.Copy();

            // Single throws unless exactly one dashboard has that Id. Unlike the widget reducers,
            // this search is not limited to the selected dashboard.
            var dashboardToResize = newState.WorkspaceState.Dashboards.Single(dashboard => dashboard.Id.Equals(action.Id));
            var newDashboard = new DashboardState(dashboardToResize.Name, dashboardToResize.WidgetList, dashboardToResize.Id, action.NewSize.Width, action.NewSize.Height);
            newState.WorkspaceState.Dashboards = newState.WorkspaceState.Dashboards.Replace(dashboardToResize, newDashboard);

            return newState;
        }
    }
}
