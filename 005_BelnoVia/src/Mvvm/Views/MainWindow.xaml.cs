/*
 * Code-behind for the main window. Each click on the advanced-mode button flips its chevron
 * between right and left, and pressing the left mouse button lets the user drag the window.
 */
using System.Windows;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace BelnoVia.Mvvm.Views {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow {
        /// <summary>
        /// Starts false, so the first click shows ChevronLeft and the next one shows ChevronRight
        /// again.
        /// </summary>
        private bool _advancedModeClicked = false;

		public MainWindow() {
            InitializeComponent();
		}

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e) {

	        if ( _advancedModeClicked) {
	            PackIconAdvancedMode.Kind = PackIconKind.ChevronRight;
                _advancedModeClicked = false; 
	        } else {
	            PackIconAdvancedMode.Kind = PackIconKind.ChevronLeft;
				_advancedModeClicked = true;
            }
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            // DragMove keeps moving the window for as long as the left button stays pressed.
            this.DragMove();
        }
    }
}
