/*
 * Places a system widget on a dashboard and registers its content in the shared widget list. The
 * target is the selected dashboard or the one with the action's Id. The widget is staggered by the
 * number of widgets already there, shifted by the saved scroll offsets, and appended once the
 * dashboard has been replaced by a copy.
 */
using System.Collections.Immutable;
using System.Linq;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;
using CylaTo.Module;

namespace BelnoVia.Redux.Reducers.Systems
{
    public class AddSystemToDashboardReducer : AbstractReducer<ReduxState, AddSystemToDashboardAction>
    {
        /// <summary>
        /// Step between the staggered starting positions of successive widgets.
        /// </summary>
        private const int GridSize = 10;

        protected override ReduxState ExecuteReducer(ReduxState state, AddSystemToDashboardAction action)
        {
            var newState = state.Copy();
            newState.WorkspaceState = newState.WorkspaceState.Copy();

            // A DashboardId of -1 means the selected dashboard; any other value has to match an
            // existing dashboard's Id.
            var dashboardIndex = action.DashboardId == -1 ? newState.WorkspaceState.SelectedDashboardIndex : newState.WorkspaceState.Dashboards.IndexOf(newState.WorkspaceState.Dashboards.Find(dashboard => dashboard.Id == action.DashboardId));
            // Read from the old state, before the new widget is added.
            var widgetOffset = GetWidgetOffset(state, dashboardIndex);
            // Width and height start as NaN. Left and top add the offset to the scroll offsets
            // truncated to int: with 2 widgets and a vertical scroll of 300.7, top is 30 + 300 =
            // 330.
            var newWidgetState = new WidgetWrapperState(
                new WidgetWrapperId(newState.WorkspaceState.Dashboards[dashboardIndex].Id, action.Id, action.ParentScrollDisabled),
                action.Selected.Id.Name,
                left: widgetOffset + (int)newState.AppWindow.ScrollHorizontalOffset,
                top: widgetOffset + (int)newState.AppWindow.ScrollVerticalOffset,
                width: double.NaN,
                height: double.NaN,
                content: action.Content,
                relatedSystem: action.Selected);

            // A holder entry is added only when AllWidgetList has no widget with this Id, so
            // repeated adds of the same Id leave one entry.
            AddWidgetContentToAllWidgetList(state, action, newState, newWidgetState);

            // The dashboard is replaced in the list before its WidgetList is set, and the next
            // line indexes the list again to reach the entry now in it.
            newState.WorkspaceState.Dashboards = newState.WorkspaceState.Dashboards.ReplaceWithCopy(newState.WorkspaceState.Dashboards[dashboardIndex]);
            newState.WorkspaceState.Dashboards[dashboardIndex].WidgetList = newState.WorkspaceState.Dashboards[dashboardIndex].WidgetList.Add(newWidgetState);

            return newState;
        }

        private int GetWidgetOffset(ReduxState state, int dashboardIndex)
        {
            // Multiplies the widget count before adding by 10 and adds 10: 0 widgets give 10, 3
            // give 40.
            return state.WorkspaceState.Dashboards[dashboardIndex].WidgetList.Count * GridSize + GridSize;
        }

        private void AddWidgetContentToAllWidgetList(ReduxState state, AddSystemToDashboardAction action, ReduxState newState, WidgetWrapperState widgetState)
        {
            // SingleOrDefault throws if AllWidgetList already holds this Id more than once.
            if(state.WorkspaceState.AllWidgetList.SingleOrDefault(widget => widget.Id.Equals(action.Id)) == null)
            {
                newState.WorkspaceState.AllWidgetList = newState.WorkspaceState.AllWidgetList.Add(new WidgetHolderItem(widgetState.WidgetWrapperId.WidgetId, widgetState.Content));
            }
        }
    }
}
