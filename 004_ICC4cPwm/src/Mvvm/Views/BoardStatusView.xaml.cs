namespace ICC_4c_Pwm.Mvvm.Views
{
    public partial class BoardStatusView
    {
        /// <summary>
        /// InitializeComponent loads the XAML; named elements are null until it runs.
        /// </summary>
        public BoardStatusView()
        {
            InitializeComponent();
        }
    }
}
