// Stand-in for the ICC-4C board SDK (ICC4cPwmSdk), the part the autofocus setup's lens driver
// calls, written from its callers (part 004 declares the rest of this partial interface and class).
namespace ICC4cPwmSdk.Device
{
    /// <summary>
    /// The members of an ICC-4C board that drive one focus-tunable lens: its focal power range (dpt) and
    /// current range (mA), and setting a focal power (dpt) or a current (A).
    /// </summary>
    public partial interface IIcc4CPwmDeviceController : OptoProductModuleApi.Device.ISpecificDeviceController
    {
        float ReadMinimumFocalPower();

        float ReadMaximumFocalPower();

        void SetFocalPower(float focalPower);

        float ReadMinimumCurrent();

        float ReadMaximumCurrent();

        void SetCurrent(float current);
    }

    /// <summary>
    /// Simulated board, lens part: ranges and last values of the first channel, kept in memory
    /// (fields named apart from the rest of the simulated board).
    /// </summary>
    public partial class Icc4CPwmDeviceController : IIcc4CPwmDeviceController
    {
        private float _lensMinimumFocalPower = -2, _lensMaximumFocalPower = 3, _lensMinimumCurrent = -250, _lensMaximumCurrent = 250;
        private float _lensFocalPower, _lensCurrent;

        public float ReadMinimumFocalPower() => _lensMinimumFocalPower;
        public float ReadMaximumFocalPower() => _lensMaximumFocalPower;
        public void SetFocalPower(float focalPower) => _lensFocalPower = focalPower;
        public float ReadMinimumCurrent() => _lensMinimumCurrent;
        public float ReadMaximumCurrent() => _lensMaximumCurrent;
        public void SetCurrent(float current) => _lensCurrent = current;
    }
}
