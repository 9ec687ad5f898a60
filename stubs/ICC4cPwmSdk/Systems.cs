// Stand-in for the ICC-4C PWM board SDK (ICC4cPwmSdk): the board's systems, each known by its id;
// the ICC_4c_Pwm module shows one widget per system. The ids are the ones the program's portfolio
// (ApplicationCoreLoader.UpdateDeviceConfiguration) offers, paired here by what fits:
// board (ICC-4C 1001-1007; ECC-1C, one channel, lacks 1003 and 1007): 1001 board EEPROM,
// 1002 board status, 1003 channel status, 1004 board output temperature, 1005 board power
// temperature, 1006 snapshot manager, 1007 logger.
// products: 1 input signal (EL lenses, unknown device), 2 control mode (unknown device),
// 3 XPR input signal, 4 XPR EEPROM (XPRs), 5 lens EEPROM (EL lenses), 6 lens temperature sensor
// (EL lenses, XPRs), 7 input conditioning (offered to none), 8 output system (unknown device, XPRs),
// 9 and 10 input signal of channel 1 and 2 (XPR-20, -25, -33).
using OptoProductModuleApi.Device;

namespace ICC4cPwmSdk.Device.Systems
{
    public class BoardEepromDeviceSystem : IDeviceSystem
    {
        public long Id => 1001;
    }

    public class BoardLoggerDeviceSystem : IDeviceSystem
    {
        public long Id => 1007;
    }

    public class BoardOutputTemperatureSensorDeviceSystem : IDeviceSystem
    {
        public long Id => 1004;
    }

    public class BoardPowerTemperatureSensorDeviceSystem : IDeviceSystem
    {
        public long Id => 1005;
    }

    public class BoardStatusDeviceSystem : IDeviceSystem
    {
        public long Id => 1002;
    }

    public class ChannelStatusDeviceSystem : IDeviceSystem
    {
        public long Id => 1003;
    }

    public class ControlModeDeviceSystem : IDeviceSystem
    {
        public long Id => 2;
    }

    public class DeviceTemperatureSensorDeviceSystem : IDeviceSystem
    {
        public long Id => 6;
    }

    public class InputConditioningDeviceSystem : IDeviceSystem
    {
        public long Id => 7;
    }

    public class InputSignalDeviceSystem : IDeviceSystem
    {
        public long Id => 1;
    }

    public class InputSignalDeviceSystemChannel1 : IDeviceSystem
    {
        public long Id => 9;
    }

    public class InputSignalDeviceSystemChannel2 : IDeviceSystem
    {
        public long Id => 10;
    }

    public class LensEepromReadWriteDeviceSystem : IDeviceSystem
    {
        public long Id => 5;
    }

    public class OutputSystemDeviceSystem : IDeviceSystem
    {
        public long Id => 8;
    }

    public class SnapshotManagerDeviceSystem : IDeviceSystem
    {
        public long Id => 1006;
    }

    public class XprEepromReadWriteDeviceSystem : IDeviceSystem
    {
        public long Id => 4;
    }

    public class XprInputSignalDeviceSystem : IDeviceSystem
    {
        public long Id => 3;
    }
}
