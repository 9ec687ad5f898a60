/*
 * Removes one widget from the dashboard named in the widget's Id by replacing that dashboard with
 * a copy whose widget list lacks the widget.
 */
using System.Linq;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Systems
{
    public class RemoveSystemFromDashboardReducer : AbstractReducer<ReduxState, RemoveSystemFromDashboardAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, RemoveSystemFromDashboardAction action)
        {
            var newState = state.Copy();
            newState.WorkspaceState = newState.WorkspaceState.Copy();

            // dashboardIndex holds the matching DashboardState itself. Single throws unless
            // exactly one dashboard has that Id.
            var dashboardIndex = newState.WorkspaceState.Dashboards.Single(dashboard => dashboard.Id.Equals(action.WidgetId.DashboardId));
            newState.WorkspaceState.Dashboards = newState.WorkspaceState.Dashboards.Replace(dashboardIndex, dashboardIndex.Copy());

            // The widget is taken from the original dashboard and matched by WidgetWrapperId
            // equality. Remove on the copy's list finds it by the same equality.
            var widgetToRemove = dashboardIndex.WidgetList.Single(widget => object.Equals(widget.WidgetWrapperId, action.WidgetId));
            // The copy is found again by Id in the new list, and its WidgetList is set to a new
            // list without the widget.
            newState.WorkspaceState.Dashboards.Single(dashboard => dashboard.Id.Equals(action.WidgetId.DashboardId)).WidgetList = newState.WorkspaceState.Dashboards.Single(dashboard => dashboard.Id.Equals(action.WidgetId.DashboardId)).WidgetList.Remove(widgetToRemove);
            return newState;
        }
    }
}
