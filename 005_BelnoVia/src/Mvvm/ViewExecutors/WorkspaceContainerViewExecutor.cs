/*
 * Handles the workspace's dashboard commands: selecting, adding, removing, renaming, duplicating
 * and saving the scroll position, each turned into a store action. New names and ids come from
 * NamingUtils. Selecting a dashboard also refreshes the systems list.
 */
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Dto;
using BelnoVia.Holders;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.Selectors;
using BelnoVia.Redux.State;
using BelnoVia.Resources.Localization;
using BelnoVia.Utils;
using Unity;
using IWorkspaceContainerSelector = BelnoVia.Redux.Selectors.IWorkspaceContainerSelector;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public class WorkspaceContainerViewExecutor
            : AbstractRenameViewExecutor<IWorkspaceContainerSelector, WorkspaceContainerModel, Redux.State.ReduxState>,
                    IWorkspaceContainerViewExecutor
    {
        private ISystemsViewExecutor _systemsViewExecutor;
        private IWidgetViewHolder _widgetViewHolder;


        [Dependency]
        public ISystemsViewExecutor SystemsViewExecutor
        {
            set { _systemsViewExecutor = value; }
        }

        [Dependency]
        public IWidgetViewHolder WorkspaceWidgetViewHolder
        {
            set { _widgetViewHolder = value; }
        }

        /// <summary>
        /// Only the workspace slice of the state matters to this executor.
        /// </summary>
        protected override object GetRelatedTreeParts(Redux.State.ReduxState state)
        {
            return new
            {
                state.WorkspaceState
            };
        }

        public void SelectedDashboardChanged(int selectedDashboardIndex)
        {
            Dispatch(new SelectedDashboardChangedAction(selectedDashboardIndex));
            _systemsViewExecutor.Refresh();
        }

        public void AddDashboard()
        {
            Dispatch(new AddDashboardAction(NamingUtils.GetNewDashboardName(), NamingUtils.GetNewDashboardId()));
        }

        /// <summary>
        /// Each widget of the dashboard is released in the widget holder before the dashboard is
        /// removed. The close hook runs only for a widget's last occurrence, and every view is
        /// unregistered. The index must be valid for the dashboards in the current state.
        /// </summary>
        public void RemoveDashboard(int index)
        {
            foreach (var widget in Store.GetState().WorkspaceState.Dashboards[index].WidgetList)
            {
                if (_widgetViewHolder.IsWidgetsLastOccurrence(widget.WidgetWrapperId.WidgetId))
                {
                    _widgetViewHolder.GetWidgetViewModel(widget.WidgetWrapperId.WidgetId).PostCloseWidget();
                }

                _widgetViewHolder.UnregisterView(widget.WidgetWrapperId);
            }

            Dispatch(new RemoveDashboardAction(index));
        }

        /// <summary>
        /// Uses the tab header as the current name and builds a rename action from the entered
        /// text.
        /// </summary>
        public void RenameDashboard(DashboardModel selectedDashboard)
        {
            RenameSelectedItem(selectedDashboard, selectedDashboard.Header, Localization.Dashboard,
                    newText => new RenameItemAction<DashboardModel>(selectedDashboard, newText));
        }

        /// <summary>
        /// Only the copy name and a new id are passed; the action does not say which dashboard is
        /// copied.
        /// </summary>
        public void DuplicateDashboard(DashboardModel selectedDashboard)
        {
            Dispatch(new DuplicateDashboardAction(NamingUtils.GetDashboardCopyName(selectedDashboard.Header),
                    NamingUtils.GetNewDashboardId()));
        }

        /// <summary>
        /// The scroll offsets are stored as doubles, without rounding.
        /// </summary>
        public void SaveScrollPosition(double scrollHorizontal, double scrollVertical)
        {
            Dispatch(new SaveScrollPositionAction(scrollHorizontal, scrollVertical));
        }
    }
}
