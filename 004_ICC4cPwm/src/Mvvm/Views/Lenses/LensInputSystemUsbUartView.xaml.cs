/*
 * Code-behind for the USB UART lens input view, which only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ICC_4c_Pwm.Mvvm.Views.Lenses
{
    /// <summary>
    /// Interaction logic for LensInputSystemStaticInputView.xaml
    /// </summary>
    public partial class LensInputSystemUsbUartView : UserControl
    {
        public LensInputSystemUsbUartView()
        {
            InitializeComponent();
        }
    }
}
