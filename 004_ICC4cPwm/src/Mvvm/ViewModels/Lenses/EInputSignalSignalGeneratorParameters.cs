namespace ICC_4c_Pwm.Mvvm.ViewModels.Lenses
{
    /// <summary>
    /// Parameters of the input system signal generator.
    /// </summary>
    public enum EInputSignalSignalGeneratorParameters
    {
        /// <summary>
        /// Identifies each generator parameter in the ChangeValueInState and
        /// ChangeValueInDeviceAsync calls.
        /// </summary>
        Shape,
        LowerLimit,
        Frequency,
        PhaseDelay,
        UpperLimit,
        DutyCycle,
        StairsNumber
    }
}
