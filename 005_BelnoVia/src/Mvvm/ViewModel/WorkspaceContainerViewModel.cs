/*
 * Keeps the dashboard tab list and its selection in step with the workspace model and forwards
 * dashboard add, remove, rename, duplicate and selection changes to the view executor. Model
 * updates are applied on the UI dispatcher by appending the new dashboards, selecting within them
 * and then dropping the old ones from the front, so the selection always points at a present item.
 * _lastIndex remembers the last real index so that a null selection pushed by a binding can fall
 * back to it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GeneralModuleUi.Mvvm;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Dto;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Redux.State;
using Prism.Commands;

namespace BelnoVia.Mvvm.ViewModel
{
    public class WorkspaceContainerViewModel : AbstractViewModel<IWorkspaceContainerViewExecutor, WorkspaceContainerModel, ReduxState>
    {
        private int _selectedDashboardIndex;
        private DashboardModel _selectedDashboard;
        /// <summary>
        /// Holds the most recent index other than -1, the value a selector reports when nothing is
        /// selected.
        /// </summary>
        private int _lastIndex;
        
        public ICommand AddDashboardCommand { get; set; }
        public ICommand RemoveDashboardCommand { get; set; }
        public ICommand RenameDashboard { get; set; }
        public ICommand DuplicateDashboard { get; set; }


        public WorkspaceContainerViewModel()
        {
            AddDashboardCommand = new DelegateCommand(() => { AddDashboard(); });
            RemoveDashboardCommand = new DelegateCommand(() => { RemoveDashboard(); });
            // Rename and duplicate act on the selected dashboard object, while removal uses the
            // selected index.
            RenameDashboard = new DelegateCommand(() => { ViewExecutor.RenameDashboard(SelectedDashboard); });
            DuplicateDashboard = new DelegateCommand(() => { ViewExecutor.DuplicateDashboard(SelectedDashboard); });
        }

        public void SaveScrollPosition(double scrollHorizontal, double scrollVertical)
        {
            ViewExecutor.SaveScrollPosition(scrollHorizontal, scrollVertical);
        }

        public int SelectedDashboardIndex
        {
            get => _selectedDashboardIndex;
            set => SelectedDashboardIndexChanged(value);
        }

        private void SelectedDashboardIndexChanged(int value)
        {
            // A -1 still becomes the visible index, but it never overwrites the fallback kept in
            // _lastIndex.
            if (value != -1)
            {
                _lastIndex = value;
            }

            SetProperty(ref _selectedDashboardIndex, value);
        }

        private void AddDashboard()
        {
            ViewExecutor.AddDashboard();
        }

        private void RemoveDashboard()
        {
            ViewExecutor.RemoveDashboard(SelectedDashboardIndex);
        }

        private ObservableCollection<DashboardModel> _dashboardList = new ObservableCollection<DashboardModel>();

        public ObservableCollection<DashboardModel> DashboardList
        {
            get => _dashboardList;
            set => SetProperty(ref _dashboardList, value);
        }

        public DashboardModel SelectedDashboard
        {
            get => _selectedDashboard;
            set
            {
                // A null selection is replaced with DashboardList[_lastIndex], and the executor is
                // told that index, so the view always keeps some dashboard selected.
                if (value == null)
                {
                    SetProperty(ref _selectedDashboard, DashboardList[_lastIndex]);
                    ViewExecutor.SelectedDashboardChanged(_lastIndex);
                    return;
                }

                if (Equals(_selectedDashboard, value))
                {
                    return;
                }

                // Compares Ids, so an equal-Id dashboard object is stored without reporting a
                // change to the executor.
                var dashboardChanged = value.Id != _selectedDashboard?.Id;

                SetProperty(ref _selectedDashboard, value);
                if (dashboardChanged)
                {
                    ViewExecutor.SelectedDashboardChanged(DashboardList.IndexOf(value));
                }
            }
        }
        
        protected override void OnViewExecutorChange(WorkspaceContainerModel model)
        {
            // Queued asynchronously on the UI dispatcher because the ObservableCollection is bound
            // to the view; the work runs after this method returns.
            Application.Current.Dispatcher?.InvokeAsync(() =>
            {
                var currentCount = DashboardList.Count;
                
                DashboardList.AddRange(model.DashboardList);
                
                // Example: with 3 old dashboards and a model of 2 with selected index 1, the list
                // grows to 5 and index 4 selects the new copy of that dashboard.
                SelectedDashboardIndex = model.SelectedDashboardIndex + currentCount;
                SetProperty(ref _selectedDashboard, DashboardList[SelectedDashboardIndex], nameof(SelectedDashboard));

                // Removing the old entries one at a time from the front shifts the new ones down
                // to positions 0 and 1 while the selected item stays in the list.
                for (var i = 0; i < currentCount; i++)
                {
                    var item = DashboardList.First();
                    DashboardList.Remove(item);
                }
                
                // The index is reset to the model's own value now that only the new dashboards
                // remain. The setter then returns early if that dashboard equals the one already
                // stored.
                SelectedDashboardIndex = model.SelectedDashboardIndex;
                SelectedDashboard = model.DashboardList[SelectedDashboardIndex];
            });
        }
    }
}
