/*
 * Builds the workspace model: one dashboard model per dashboard in state order, plus the selected
 * dashboard index. Widget view models are not built from the state. They are fetched from the view
 * holder by each wrapper's id and placed in a new observable collection per dashboard.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Redux;
using BelnoVia.Dto;
using BelnoVia.Holders;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewModel;
using BelnoVia.Redux.State;
using Unity;

namespace BelnoVia.Redux.Selectors
{
    public class WorkspaceContainerSelector : AbstractSelector, IWorkspaceContainerSelector, ISelector<WorkspaceContainerModel, ReduxState>
    {
        private IWidgetViewHolder _widgetViewHolder;
        [Dependency]
        public IWidgetViewHolder WidgetViewHolder { set => _widgetViewHolder = value; }

        public WorkspaceContainerModel SelectModel(ReduxState state)
        {
            return new WorkspaceContainerModel(
                dashboardList: GetDashboardsModel(state).ToList(),
                selectedDashboardIndex: state.WorkspaceState.SelectedDashboardIndex);
        }

        /// <summary>
        /// Lazy iterator; the ToList in SelectModel runs it once, so every call builds fresh
        /// dashboard models.
        /// </summary>
        private IEnumerable<DashboardModel> GetDashboardsModel(ReduxState state)
        {
            foreach (DashboardState dashboard in state.WorkspaceState.Dashboards)
            {
                yield return new DashboardModel(
                    widgetsList: new System.Collections.ObjectModel.ObservableCollection<WidgetWrapperViewModel>(
                        GetWidgetsModelForDashboard(dashboard.WidgetList).ToList()),
                    header: dashboard.Name,
                    id: dashboard.Id,
                    width: dashboard.Width,
                    height: dashboard.Height);
            }
        }

        /// <summary>
        /// Each view model comes from the holder keyed by WidgetWrapperId; the list keeps the
        /// state's widget order.
        /// </summary>
        private IEnumerable<WidgetWrapperViewModel> GetWidgetsModelForDashboard(ImmutableList<WidgetWrapperState> widgets)
        {
            return widgets.Select(widgetState =>
            {
                return _widgetViewHolder.GetViewModel(widgetState.WidgetWrapperId);
            });
        }
    }
}
