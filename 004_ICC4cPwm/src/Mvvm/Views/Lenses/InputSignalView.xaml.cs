using System.Windows.Controls;

namespace ICC_4c_Pwm.Mvvm.Views.Lenses
{
    /// <summary>
    /// Interaction logic for InputSignalView.xaml
    /// </summary>
    public partial class InputSignalView : UserControl
    {
        public InputSignalView()
        {
            // Builds the controls defined in InputSignalView.xaml.
            InitializeComponent();
        }
    }
}
