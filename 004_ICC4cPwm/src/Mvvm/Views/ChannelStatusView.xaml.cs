namespace ICC_4c_Pwm.Mvvm.Views
{
    public partial class ChannelStatusView
    {
        /// <summary>
        /// InitializeComponent loads the XAML; named elements are null before it.
        /// </summary>
        public ChannelStatusView()
        {
            InitializeComponent();
        }
    }
}
