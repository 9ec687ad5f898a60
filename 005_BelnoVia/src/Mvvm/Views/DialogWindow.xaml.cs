using System.Windows;

namespace BelnoVia.Mvvm.Views
{
    /// <summary>
    /// Interaction logic for DialogWindow.xaml
    /// </summary>
    public partial class DialogWindow : Window
    {
        /// <summary>
        /// Window host for dialogs; its layout lives in XAML.
        /// </summary>
        public DialogWindow()
        {
            InitializeComponent();
        }
    }
}
