namespace ICC_4c_Pwm.Mvvm.Views
{
    public partial class TemperatureSensorView
    {
        /// <summary>
        /// InitializeComponent loads the XAML; named elements are null before this call.
        /// </summary>
        public TemperatureSensorView()
        {
            InitializeComponent();
        }
    }
}
