/*
 * Code-behind for the input system focal power view, which only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ICC_4c_Pwm.Mvvm.Views.Lenses
{
    /// <summary>
    /// Interaction logic for InputSystemFocalPowerView.xaml
    /// </summary>
    public partial class InputSystemFocalPowerView : UserControl
    {
        public InputSystemFocalPowerView()
        {
            InitializeComponent();
        }
    }
}
