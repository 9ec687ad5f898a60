/*
 * Code-behind for the workspace's dashboard tabs. The delete, rename and duplicate handlers first
 * select the target dashboard in the tab control and then run the matching command on the
 * WorkspaceContainerViewModel held in DataContext. Scroll changes are debounced through a
 * dispatcher timer before the offsets are saved to the view model. The mouse wheel is swallowed
 * over widgets whose model disables parent scrolling.
 */
using System.Windows.Controls;
using BelnoVia.Dto;
using BelnoVia.Mvvm.ViewModel;
using Unity.Interception.Utilities;
using System;

namespace BelnoVia.Mvvm.Views {
    /// <summary>
    /// Interaction logic for WorkspaceContainerView.xaml
    /// </summary>
    public partial class WorkspaceContainerView
	{
		private double _scrollHorizontal;

		private double _scrollVertical;

		/// <summary>
		/// Restarted on every scroll change, so the position is saved only after 500 ms without
		/// scrolling.
		/// </summary>
		private readonly System.Windows.Threading.DispatcherTimer _timer = new System.Windows.Threading.DispatcherTimer();

		private const int SCROLL_TIMER_INTERVAL_MS = 500;

		public WorkspaceContainerView() {
			InitializeComponent();

			_timer.Interval = new TimeSpan(0, 0, 0, 0, SCROLL_TIMER_INTERVAL_MS);
			_timer.Tick += Timer_Tick;
		}

		private void DeleteDashboard_OnClick(object sender, System.Windows.RoutedEventArgs e) {
			DeleteTab(sender);
		}

		private void DeleteTab(object sender) {
			var deletingItem = IsFiredFromContextMenu(sender);
			var actualSelectedDashboardIndex = SaveActualSelectedDashboardIndex(deletingItem);
			WorkspaceTabControl.SelectedItem = deletingItem;

			// If the deleted tab lies left of the remembered one, the remembered index shifts
			// down; for example, with tab 3 selected, deleting tab 1 leaves it at 2. If the
			// deleted tab was the selected one, the index is -1 and no selection is restored.
			if (WorkspaceTabControl.SelectedIndex < actualSelectedDashboardIndex) {
				actualSelectedDashboardIndex--;
			}

			( (WorkspaceContainerViewModel)DataContext ).RemoveDashboardCommand.Execute(null);

			if (actualSelectedDashboardIndex != -1) {
				WorkspaceTabControl.SelectedIndex = actualSelectedDashboardIndex;
			}
		}

		private int SaveActualSelectedDashboardIndex(DashboardModel deletingItem) {
			var actualSelectedDashboard = WorkspaceTabControl.SelectedItem;
			return actualSelectedDashboard == deletingItem ? -1 : WorkspaceTabControl.SelectedIndex;
		}

		private static DashboardModel IsFiredFromContextMenu(object sender) {
			// Both the context menu item and the tab button carry the dashboard as their
			// DataContext; any other sender type fails the Button cast.
			return sender is MenuItem ? ( (MenuItem)sender ).DataContext as DashboardModel : ( (Button)sender ).DataContext as DashboardModel;
		}

        private void RenameDashboard_OnClick(object sender, System.Windows.RoutedEventArgs e) {
			SelectDashboardToWorkWith(sender);
			( (WorkspaceContainerViewModel)DataContext ).RenameDashboard.Execute(null);	
		}

		private void DuplicateDashboard_OnClick(object sender, System.Windows.RoutedEventArgs e) {
			SelectDashboardToWorkWith(sender);
			( (WorkspaceContainerViewModel)DataContext ).DuplicateDashboard.Execute(null); 
		}

		private void SelectDashboardToWorkWith(object sender) {
			var deletingItem = ((MenuItem)sender).DataContext as DashboardModel;
			WorkspaceTabControl.SelectedItem = deletingItem;
		}

		private void ScrollViewer_OnScrollChanged(object sender, ScrollChangedEventArgs e) {
			var scrollViewer = (ScrollViewer)sender;
			// Only actual offset changes restart the timer; scroll events that leave both offsets
			// the same are ignored.
			if (Math.Abs(_scrollHorizontal - scrollViewer.HorizontalOffset) > 0 || Math.Abs(_scrollVertical - scrollViewer.VerticalOffset) > 0) {
				_scrollHorizontal = scrollViewer.HorizontalOffset;
				_scrollVertical = scrollViewer.VerticalOffset;

				if (_timer.IsEnabled) {
					_timer.Stop();
				}

				_timer.Start();
			}
		}

		private void Timer_Tick(object sender, EventArgs e) {
			// Stopping the timer first makes each burst of scrolling save only once.
			_timer.Stop();
			((WorkspaceContainerViewModel)DataContext).SaveScrollPosition(_scrollHorizontal, _scrollVertical);
		}

		private void UIElement_OnPreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e) {
			var dataContext = ( (WorkspaceContainerViewModel)DataContext );
			var disabled = false;

			dataContext.DashboardList[dataContext.SelectedDashboardIndex].WidgetsList.ForEach(widget => {
				var mousePosition = e.MouseDevice.GetPosition(widget.Ui);
				// The widget's bounds are widened by 10 pixels left and right and by 5 pixels top
				// and bottom. If several widgets match, the last one in the list decides.
				if (mousePosition.X >= -10 && mousePosition.Y >= -5 && mousePosition.X < widget.Ui.ActualWidth + 10 && mousePosition.Y < widget.Ui.ActualHeight + 5) {
					disabled = widget.Id.ParentScrollingDisabled;
				}
			});

			if( disabled ) {
				e.Handled = true;
			}
		}
	}
}
