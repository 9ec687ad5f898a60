/*
 * Code-behind for the input conditioning offset and scale view, which only loads its XAML layout
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace ICC_4c_Pwm.Mvvm.Views.Lenses
{
    /// <summary>
    /// Interaction logic for InputConditioningOffsetAndScaleView.xaml
    /// </summary>
    public partial class InputConditioningOffsetAndScaleView : UserControl
    {
        public InputConditioningOffsetAndScaleView()
        {
            InitializeComponent();
        }
    }
}
