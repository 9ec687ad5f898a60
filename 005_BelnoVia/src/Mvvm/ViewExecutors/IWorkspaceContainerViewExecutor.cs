/*
 * Workspace container executor contract over WorkspaceContainerModel: select, add and remove
 * dashboards by index, rename or duplicate a DashboardModel, and save the scroll offsets.
 */
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Dto;
using BelnoVia.Mvvm.Models;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public interface IWorkspaceContainerViewExecutor : IViewExecutor<WorkspaceContainerModel>
    {
        void SelectedDashboardChanged(int selectedDashboardIndex);

        void AddDashboard();

        /// <summary>
        /// Removal goes by index, while rename and duplicate take the DashboardModel itself.
        /// </summary>
        void RemoveDashboard(int index);

        void RenameDashboard(DashboardModel selectedDashboard);

        void DuplicateDashboard(DashboardModel selectedDashboard);

        void SaveScrollPosition(double scrollHorizontal, double scrollVertical);
    }
}
