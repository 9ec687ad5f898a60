// Stand-in for the Gardasoft lens driver SDK (GardasoftDriverModuleSdk), written from its callers:
// a simulated Gardasoft driver that keeps what is written to it in memory.
using GeneralModuleCore.Device;

namespace GardasoftDriverModuleSdk.Device
{
    /// <summary>
    /// The members of a Gardasoft lens driver that drive one focus-tunable lens: its focal power range (dpt) and
    /// current range (mA), and setting a focal power (dpt) or a current (A).
    /// </summary>
    public interface IGardasoftDriverDeviceController : OptoProductModuleApi.Device.ISpecificDeviceController
    {
        float ReadMinimumFocalPower();

        float ReadMaximumFocalPower();

        void SetFocalPower(float focalPower);

        float ReadMinimumCurrent();

        float ReadMaximumCurrent();

        void SetCurrent(float current);
    }

    /// <summary>Simulated board: the ranges are what a test writes, and it keeps the last value set.</summary>
    public class GardasoftDriverDeviceController : SimulatedDeviceController, IGardasoftDriverDeviceController
    {
        public float MinimumFocalPower { get; set; } = -2;
        public float MaximumFocalPower { get; set; } = 3;
        public float MinimumCurrent { get; set; } = -250;
        public float MaximumCurrent { get; set; } = 250;
        public float FocalPower { get; private set; }
        public float Current { get; private set; }

        public float ReadMinimumFocalPower() => MinimumFocalPower;
        public float ReadMaximumFocalPower() => MaximumFocalPower;
        public void SetFocalPower(float focalPower) => FocalPower = focalPower;
        public float ReadMinimumCurrent() => MinimumCurrent;
        public float ReadMaximumCurrent() => MaximumCurrent;
        public void SetCurrent(float current) => Current = current;
    }
}
