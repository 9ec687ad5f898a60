/*
 * Moves a widget to the end of the selected dashboard's widget list, the position this reducer
 * treats as the top.
 */
using System.Linq;
using CylaTo.Module;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.WidgetWrapper
{
    public class PropagateWidgetToTopReducer : AbstractReducer<ReduxState, PropagateWidgetToTopAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, PropagateWidgetToTopAction action)
        {
            var newState = state.Copy();
            newState.WorkspaceState = newState.WorkspaceState.Copy();

            newState.WorkspaceState.Dashboards = newState.WorkspaceState.Dashboards.ReplaceWithCopy(newState.WorkspaceState.Dashboards[newState.WorkspaceState.SelectedDashboardIndex]);
            var tabState = newState.WorkspaceState.Dashboards[newState.WorkspaceState.SelectedDashboardIndex];
            var widget = tabState.WidgetList.Single(widgetL => object.Equals(widgetL.WidgetWrapperId, action.Id));
            // If the widget is already last, newState is returned holding the copied dashboard
            // with its list order unchanged.
            if (tabState.WidgetList.Last().Equals(widget))
            {
                return newState;
            }

            // Remove then Add moves the same widget instance to the end: [A, B, C] with B becomes
            // [A, C, B].
            tabState.WidgetList = tabState.WidgetList.Remove(widget);
            tabState.WidgetList = tabState.WidgetList.Add(widget);

            return newState;
        }
    }
}
