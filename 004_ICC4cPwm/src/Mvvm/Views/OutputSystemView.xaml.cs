namespace ICC_4c_Pwm.Mvvm.Views
{
    public partial class OutputSystemView
    {
        /// <summary>
        /// InitializeComponent loads the XAML; named elements stay null until then.
        /// </summary>
        public OutputSystemView()
        {
            InitializeComponent();
        }
    }
}
