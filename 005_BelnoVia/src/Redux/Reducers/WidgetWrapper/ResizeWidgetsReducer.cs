/*
 * Sets the width and height of one widget on the selected dashboard, following the same
 * copy-then-replace steps used to move a widget.
 */
using System.Linq;
using CylaTo.Module;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.WidgetWrapper
{
    public class ResizeWidgetsReducer : AbstractReducer<ReduxState, ResizeWidgetAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, ResizeWidgetAction action)
        {
            var newState = state.Copy();
            newState.WorkspaceState = newState.WorkspaceState.Copy();

            newState.WorkspaceState.Dashboards = newState.WorkspaceState.Dashboards.ReplaceWithCopy(newState.WorkspaceState.Dashboards[newState.WorkspaceState.SelectedDashboardIndex]);
            var tabState = newState.WorkspaceState.Dashboards[newState.WorkspaceState.SelectedDashboardIndex];

            // Single throws unless exactly one widget on the selected dashboard matches the Id;
            // other dashboards are not searched.
            var widget = tabState.WidgetList.Single(widgetL => object.Equals(widgetL.WidgetWrapperId, action.Id));
            var newWidget = widget.Copy();
            newWidget.Width = action.Width;
            newWidget.Height = action.Height;
            // Replace swaps the old widget for its edited copy at the same position, so the
            // widget's place in the stacking order is kept.
            tabState.WidgetList = tabState.WidgetList.Replace(widget, newWidget);

            return newState;
        }
    }
}
