// Stand-in for the ICC-4C PWM board SDK (ICC4cPwmSdk): the board's systems, each known by its id;
// the ICC_4c_Pwm module shows one widget per system. Ids are the stand-in's own.
using OptoProductModuleApi.Device;

namespace ICC4cPwmSdk.Device.Systems
{
    public class BoardEepromDeviceSystem : IDeviceSystem
    {
        public long Id => 401;
    }

    public class BoardLoggerDeviceSystem : IDeviceSystem
    {
        public long Id => 402;
    }

    public class BoardOutputTemperatureSensorDeviceSystem : IDeviceSystem
    {
        public long Id => 403;
    }

    public class BoardPowerTemperatureSensorDeviceSystem : IDeviceSystem
    {
        public long Id => 404;
    }

    public class BoardStatusDeviceSystem : IDeviceSystem
    {
        public long Id => 405;
    }

    public class ChannelStatusDeviceSystem : IDeviceSystem
    {
        public long Id => 406;
    }

    public class ControlModeDeviceSystem : IDeviceSystem
    {
        public long Id => 407;
    }

    public class DeviceTemperatureSensorDeviceSystem : IDeviceSystem
    {
        public long Id => 408;
    }

    public class InputConditioningDeviceSystem : IDeviceSystem
    {
        public long Id => 409;
    }

    public class InputSignalDeviceSystem : IDeviceSystem
    {
        public long Id => 410;
    }

    public class InputSignalDeviceSystemChannel1 : IDeviceSystem
    {
        public long Id => 411;
    }

    public class InputSignalDeviceSystemChannel2 : IDeviceSystem
    {
        public long Id => 412;
    }

    public class LensEepromReadWriteDeviceSystem : IDeviceSystem
    {
        public long Id => 413;
    }

    public class OutputSystemDeviceSystem : IDeviceSystem
    {
        public long Id => 414;
    }

    public class SnapshotManagerDeviceSystem : IDeviceSystem
    {
        public long Id => 415;
    }

    public class XprEepromReadWriteDeviceSystem : IDeviceSystem
    {
        public long Id => 416;
    }

    public class XprInputSignalDeviceSystem : IDeviceSystem
    {
        public long Id => 417;
    }
}
