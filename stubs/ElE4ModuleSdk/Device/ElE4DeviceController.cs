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

    /// <summary>Simulated board.</summary>
    public class ElE4DeviceController : SimulatedLensDriver, IElE4DeviceController
    {
    }
}
