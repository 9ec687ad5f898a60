using System.Windows.Controls;

namespace BelnoVia.Mvvm.Views
{
    /// <summary>
    /// Flashes a firmware file onto an electronic in update mode.
    /// </summary>
    public partial class UpdateUtilityWidgetView : UserControl
    {
        public UpdateUtilityWidgetView()
        {
            InitializeComponent();
        }
    }
}
