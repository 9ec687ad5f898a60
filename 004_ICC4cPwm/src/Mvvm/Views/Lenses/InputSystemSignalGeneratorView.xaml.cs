/*
 * Code-behind for the signal generator input view, which only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ICC_4c_Pwm.Mvvm.Views.Lenses
{
    /// <summary>
    /// Interaction logic for InputSystemSignalGeneratorView.xaml
    /// </summary>
    public partial class InputSystemSignalGeneratorView : UserControl
    {
        public InputSystemSignalGeneratorView()
        {
            InitializeComponent();
        }
    }
}
