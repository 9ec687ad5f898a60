// Stand-in for the device side of a lens driver SDK's controller: what the simulated lens drivers
// of the stand-in SDKs share. The ranges are what a test writes, and it keeps the last value set.
namespace GeneralModuleCore.Device
{
    public abstract class SimulatedLensDriver : SimulatedDeviceController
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
