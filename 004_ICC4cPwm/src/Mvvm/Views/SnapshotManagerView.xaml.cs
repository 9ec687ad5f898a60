namespace ICC_4c_Pwm.Mvvm.Views
{
    public partial class SnapshotManagerView
    {
        /// <summary>
        /// InitializeComponent loads the XAML; until it runs, named elements are null.
        /// </summary>
        public SnapshotManagerView()
        {
            InitializeComponent();
        }
    }
}
