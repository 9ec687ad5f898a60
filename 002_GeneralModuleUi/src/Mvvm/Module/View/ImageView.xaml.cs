/*
 * Code-behind for the image view; the constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace GeneralModuleUi.Mvvm.Module.View {
    public partial class ImageView {
        public ImageView() {
            InitializeComponent();
        }
    }
}
