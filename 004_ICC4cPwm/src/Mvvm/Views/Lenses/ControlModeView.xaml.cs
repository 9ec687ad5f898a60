/*
 * Code-behind for the control mode view, which only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ICC_4c_Pwm.Mvvm.Views.Lenses
{
    /// <summary>
    /// Interaction logic for ControlModeView.xaml
    /// </summary>
    public partial class ControlModeView : UserControl
    {
        public ControlModeView()
        {
            InitializeComponent();
        }
    }
}
