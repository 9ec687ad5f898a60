/*
 * Moves one widget on the selected dashboard to the action's left and top, replacing both the
 * dashboard and the widget with copies.
 */
using System.Linq;
using CylaTo.Module;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.WidgetWrapper
{
    public class MoveWidgetsReducer : AbstractReducer<ReduxState, MoveWidgetAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, MoveWidgetAction action)
        {
            var newState = state.Copy();
            newState.WorkspaceState = newState.WorkspaceState.Copy();

            // The selected dashboard is swapped for a copy first. The next line reads it back from
            // the new list, so later edits land on the copy.
            newState.WorkspaceState.Dashboards = newState.WorkspaceState.Dashboards.ReplaceWithCopy(newState.WorkspaceState.Dashboards[newState.WorkspaceState.SelectedDashboardIndex]);
            var tabState = newState.WorkspaceState.Dashboards[newState.WorkspaceState.SelectedDashboardIndex];
            // Single throws unless exactly one widget has the action's Id. Only the selected
            // dashboard is searched.
            var widget = tabState.WidgetList.Single(widgetL => object.Equals(widgetL.WidgetWrapperId, action.Id));
            var newWidget = widget.Copy();
            newWidget.Left = action.Left;
            newWidget.Top = action.Top;
            tabState.WidgetList = tabState.WidgetList.Replace(widget, newWidget);
            return newState;
        }
    }
}
