namespace GeneralXprActuatorsModule.Mvvm.Views
{
    public partial class InputSystemView
    {
        /// <summary>
        /// The XAML-declared controls exist only after InitializeComponent runs.
        /// </summary>
        public InputSystemView()
        {
            InitializeComponent();
        }
    }
}
