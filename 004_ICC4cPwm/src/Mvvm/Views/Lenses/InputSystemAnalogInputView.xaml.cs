/*
 * Code-behind that only loads the control's XAML layout and adds no logic of its own.
 */
using System.Windows.Controls;

namespace ICC_4c_Pwm.Mvvm.Views.Lenses
{
    /// <summary>
    /// Interaction logic for InputSystemAnalogInputView.xaml
    /// </summary>
    public partial class InputSystemAnalogInputView : UserControl
    {
        public InputSystemAnalogInputView()
        {
            InitializeComponent();
        }
    }
}
