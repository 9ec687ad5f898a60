/*
 * Code-behind for the lens unit type input view, which only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ICC_4c_Pwm.Mvvm.Views.Lenses
{
    /// <summary>
    /// Interaction logic for InputSystemLensUnitType.xaml
    /// </summary>
    public partial class InputSystemLensUnitType : UserControl
    {
        public InputSystemLensUnitType()
        {
            InitializeComponent();
        }
    }
}
