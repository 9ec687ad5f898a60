using System.Windows.Controls;

namespace BelnoVia.Mvvm.Views
{
    /// <summary>
    /// The properties of an electronic or a product, with its image.
    /// </summary>
    public partial class PropertiesWidgetView : UserControl
    {
        public PropertiesWidgetView()
        {
            InitializeComponent();
        }
    }
}
