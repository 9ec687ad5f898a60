namespace GeneralXprActuatorsModule.Resources
{
    /// <summary>
    /// The texts of the XPR actuator widgets.
    /// </summary>
    public static class Localization
    {
        public static string MenuItems_PopulateByDefaultValues => "Populate by default values";

        public static string InputSystem_WaveformType_SquareWaveform => "Square waveform";

        public static string InputSystem_WaveformType_SineWaveform => "Sine waveform";
    }
}
