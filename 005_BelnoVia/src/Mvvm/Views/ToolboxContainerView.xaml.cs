/*
 * Code-behind that toggles the properties dock panel when its tab is clicked. A collapsed panel
 * shows a right chevron, and a visible panel shows a left chevron.
 */
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;

namespace BelnoVia.Mvvm.Views {
	/// <summary>
	/// Interaction logic for ToolboxContainerView.xaml
	/// </summary>
	public partial class ToolboxContainerView : UserControl
	{
		public ToolboxContainerView() {
			InitializeComponent();
		}

		private void TabItem_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
			// Any state other than Collapsed, including Hidden, counts as open, so the click
			// collapses the panel.
			if( DockPanelProperties.Visibility != System.Windows.Visibility.Collapsed) {
				DockPanelProperties.Visibility = System.Windows.Visibility.Collapsed;
				CollapseArrowProperties.Kind = PackIconKind.ChevronRight;
			} else  {
				DockPanelProperties.Visibility = System.Windows.Visibility.Visible;
				CollapseArrowProperties.Kind = PackIconKind.ChevronLeft;
			}  
		}
	}
}
