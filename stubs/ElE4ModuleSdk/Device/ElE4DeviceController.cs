// Stand-in for the ElE4 lens driver SDK (ElE4ModuleSdk), written from its callers: a simulated
// ElE4 driver that keeps what is written to it in memory.
using GeneralModuleCore.Device;

namespace ElE4ModuleSdk.Device
{
    /// <summary>
    /// The members of an ElE4 lens driver that drive one focus-tunable lens: its focal power range (dpt) and
    /// current range (mA), and setting a focal power (dpt) or a current (A).
    /// </summary>
    public interface IElE4DeviceController : OptoProductModuleApi.Device.ISpecificDeviceController
    {
        float ReadMinimumFocalPower();

        float ReadMaximumFocalPower();

        void SetFocalPower(float focalPower);

        float ReadMinimumCurrent();

        float ReadMaximumCurrent();

        void SetCurrent(float current);
    }

    /// <summary>Simulated board: the ranges are what a test writes, and it keeps the last value set.</summary>
    public class ElE4DeviceController : SimulatedDeviceController, IElE4DeviceController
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
