/*
 * Workspace view state: the ordered dashboards and the index of the selected one in DashboardList,
 * both get-only. The index is stored exactly as given.
 */
using System.Collections.Generic;
using BelnoVia.Dto;

namespace BelnoVia.Mvvm.Models
{
    public class WorkspaceContainerModel
    {
        public WorkspaceContainerModel(
            IList<DashboardModel> dashboardList,
            int selectedDashboardIndex)
        {
            DashboardList = dashboardList;
            SelectedDashboardIndex = selectedDashboardIndex;
        }

        public IList<DashboardModel> DashboardList { get; }

        public int SelectedDashboardIndex { get; }
    }
}
