/*
 * Removes a dashboard by index, but never leaves the dashboard list empty.
 */
using System.Collections.Immutable;
using GeneralModuleUi.Redux;
using BelnoVia.Resources.Localization;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;
using BelnoVia.Utils;

namespace BelnoVia.Redux.Reducers.Workspaces
{
    public class RemoveDashboardReducer : AbstractReducer<ReduxState, RemoveDashboardAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, RemoveDashboardAction action)
        {
            var newState = state.Copy();
            newState.WorkspaceState = newState.WorkspaceState.Copy();
            // Removing the only dashboard replaces it with a fresh empty one that has a new Id and
            // the localized dashboard name, or "" if that is null. The selected index is left as
            // it was.
            if(newState.WorkspaceState.Dashboards.Count == 1)
            {
                newState.WorkspaceState.Dashboards = ImmutableList.Create(new DashboardState(Localization.Dashboard ?? "",
                    ImmutableList<WidgetWrapperState>.Empty, NamingUtils.GetNewDashboardId(),
                    double.NaN, double.NaN));
                return newState;
            }
            // RemoveAt throws for an index outside the list. Afterwards the first dashboard is
            // selected, whichever one was removed.
            newState.WorkspaceState.Dashboards = newState.WorkspaceState.Dashboards.RemoveAt(action.Index);
            newState.WorkspaceState.SelectedDashboardIndex = 0;

            return newState;
        }
    }
}
