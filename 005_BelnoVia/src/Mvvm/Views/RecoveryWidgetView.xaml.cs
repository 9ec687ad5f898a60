using System.Windows.Controls;

namespace BelnoVia.Mvvm.Views
{
    /// <summary>
    /// Interaction logic for RecoveryWidgetView.xaml
    /// </summary>
    public partial class RecoveryWidgetView : UserControl
    {
        /// <summary>
        /// Recovery widget view; all behaviour comes from its XAML and bound view model.
        /// </summary>
        public RecoveryWidgetView()
        {
            InitializeComponent();
        }
    }
}
