/*
 * Holds every dashboard, the full list of available widget items and the index of the selected
 * dashboard.
 */
using System.Collections.Immutable;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.State
{
    public class WorkspaceState : AbstractCopy<WorkspaceState>
    {
        public ImmutableList<DashboardState> Dashboards { get; set; }
        public ImmutableList<WidgetHolderItem> AllWidgetList { get; set; }
        /// <summary>
        /// A plain index: nothing in this class checks it against the count of Dashboards.
        /// </summary>
        public int SelectedDashboardIndex { get; set; }
        public WorkspaceState(ImmutableList<DashboardState> dashboard, ImmutableList<WidgetHolderItem> allWidgetList, int selectedDashboardIndex)
        {
            Dashboards            = dashboard;
            AllWidgetList         = allWidgetList;
            SelectedDashboardIndex = selectedDashboardIndex;
        }
    }
}
