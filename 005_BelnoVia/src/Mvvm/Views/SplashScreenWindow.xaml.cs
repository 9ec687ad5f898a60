/*
 * Splash window that, on load, scales its image to 40% of the primary screen height at a 700:469
 * aspect ratio, then runs the view model's toggle command.
 */
using System.Windows;
using BelnoVia.Mvvm.ViewModel;

namespace BelnoVia.Mvvm.Views
{
    /// <summary>
    /// Interaction logic for SplashScreenWindow.xaml
    /// </summary>
    public partial class SplashScreenWindow : Window
    {
        public SplashScreenWindow()
        {
            InitializeComponent();
        }
        private void SplashScreen_OnLoaded(object sender, RoutedEventArgs e)
        {
            var maximumConnectHeightToScreen = 0.4;
            var height = 469;
            var width = 700;
            // On a screen 1080 pixels high, scale is 1080 × 0.4 / 469 ≈ 0.92, giving an image of
            // about 645 × 432.
            var scale = SystemParameters.PrimaryScreenHeight * maximumConnectHeightToScreen / height;
            Image.Width = scale * width;
            Image.Height = scale * height;
            ((SplashScreenViewModel)DataContext).ToggleCommand.Execute(null);
        }
    }
}
