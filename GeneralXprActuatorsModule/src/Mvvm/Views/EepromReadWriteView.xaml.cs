namespace GeneralXprActuatorsModule.Mvvm.Views
{
    public partial class EepromReadWriteView
    {
        /// <summary>
        /// The XAML-declared controls exist only after InitializeComponent runs.
        /// </summary>
        public EepromReadWriteView()
        {
            InitializeComponent();
        }
    }
}
