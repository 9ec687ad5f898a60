namespace GeneralAutofocusSetup.Device
{
    /// <summary>
    /// The focus-tunable lens of a setup, whichever board drives it: focal power in dpt, current
    /// ranges in mA, current set in A.
    /// </summary>
    public interface IGeneralSetupLensDriver
    {
        void SetDiopter(float focalPower);

        void SetCurrent(float current);

        (float, float) ReadMinimumMaximumFocalPower();

        (float, float) ReadMinimumMaximumCurrent();

        bool IsCurrentAvailable();
    }
}
