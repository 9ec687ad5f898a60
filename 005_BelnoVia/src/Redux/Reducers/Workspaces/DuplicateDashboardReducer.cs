/*
 * Duplicates the selected dashboard under the action's header and Id and inserts the copy directly
 * after the selected one. Each widget gets a new wrapper Id that points at the new dashboard and
 * carries a copied widget Id. Its label, position, size, content and related system are passed
 * along as they are.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.Reducers.Workspaces
{
    public class DuplicateDashboardReducer : AbstractReducer<ReduxState, DuplicateDashboardAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, DuplicateDashboardAction action)
        {
            var newState = state.Copy();
            newState.WorkspaceState = newState.WorkspaceState.Copy();
            // ToImmutableList runs the lazy widget iterator here, before Dashboards is changed, so
            // it still reads the selected dashboard.
            var newDashboard = new DashboardState(action.DashboardHeader,
                GetNewWidgetList(newState, action)
                .ToImmutableList(),
                action.DashboardId, double.NaN, double.NaN);
            // With the selection at 1, the copy goes to index 2. SelectedDashboardIndex is not
            // changed, so the original stays selected.
            newState.WorkspaceState.Dashboards = newState.WorkspaceState.Dashboards.Insert(newState.WorkspaceState.SelectedDashboardIndex + 1, newDashboard);
            return newState;
        }

        private IEnumerable<WidgetWrapperState> GetNewWidgetList(ReduxState newState, DuplicateDashboardAction action)
        {
            foreach(var widget in newState.WorkspaceState.Dashboards[newState.WorkspaceState.SelectedDashboardIndex].WidgetList)
            {
                // The cast to AbstractCopy<WidgetId> exposes Copy on the widget Id, and the
                // parent-scrolling flag is kept from the source widget.
                var wrapperId = new WidgetWrapperId(action.DashboardId, ((AbstractCopy<WidgetId>)widget.WidgetWrapperId.WidgetId).Copy(), widget.WidgetWrapperId.ParentScrollingDisabled);
                yield return new WidgetWrapperState(wrapperId, widget.OriginalLabel, widget.Left, widget.Top, widget.Width, widget.Height, widget.Content, widget.RelatedSystem);
            }
        }
    }
}
