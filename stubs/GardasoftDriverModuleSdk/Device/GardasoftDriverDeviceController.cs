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

    /// <summary>Simulated board.</summary>
    public class GardasoftDriverDeviceController : SimulatedLensDriver, IGardasoftDriverDeviceController
    {
    }
}
