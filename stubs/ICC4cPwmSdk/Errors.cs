// Stand-in for the ICC-4C PWM board SDK (ICC4cPwmSdk): the error flags the board reports, each with
// its code; the ICC_4c_Pwm module derives one localized error from each. Codes are the stand-in's own.
namespace ICC4cPwmSdk.Device.Errors
{
    public abstract class AbstractIcc4CPwmError
    {
        protected AbstractIcc4CPwmError(int code)
        {
            Code = code;
        }

        public int Code { get; }
    }

    public class DeviceNotDetectedChannel0 : AbstractIcc4CPwmError
    {
        public DeviceNotDetectedChannel0() : base(1) { }
    }

    public class DeviceNotDetectedChannel1 : AbstractIcc4CPwmError
    {
        public DeviceNotDetectedChannel1() : base(2) { }
    }

    public class DeviceNotDetectedChannel2 : AbstractIcc4CPwmError
    {
        public DeviceNotDetectedChannel2() : base(3) { }
    }

    public class DeviceNotDetectedChannel3 : AbstractIcc4CPwmError
    {
        public DeviceNotDetectedChannel3() : base(4) { }
    }

    public class DeviceWasNotDetectedChannel0 : AbstractIcc4CPwmError
    {
        public DeviceWasNotDetectedChannel0() : base(5) { }
    }

    public class DeviceWasNotDetectedChannel1 : AbstractIcc4CPwmError
    {
        public DeviceWasNotDetectedChannel1() : base(6) { }
    }

    public class DeviceWasNotDetectedChannel2 : AbstractIcc4CPwmError
    {
        public DeviceWasNotDetectedChannel2() : base(7) { }
    }

    public class DeviceWasNotDetectedChannel3 : AbstractIcc4CPwmError
    {
        public DeviceWasNotDetectedChannel3() : base(8) { }
    }

    public class DriverOutputFaultConditionChannel0 : AbstractIcc4CPwmError
    {
        public DriverOutputFaultConditionChannel0() : base(9) { }
    }

    public class DriverOutputFaultConditionChannel1 : AbstractIcc4CPwmError
    {
        public DriverOutputFaultConditionChannel1() : base(10) { }
    }

    public class DriverOutputFaultConditionChannel2 : AbstractIcc4CPwmError
    {
        public DriverOutputFaultConditionChannel2() : base(11) { }
    }

    public class DriverOutputFaultConditionChannel3 : AbstractIcc4CPwmError
    {
        public DriverOutputFaultConditionChannel3() : base(12) { }
    }

    public class DriverOutputWasFaultConditionChannel0 : AbstractIcc4CPwmError
    {
        public DriverOutputWasFaultConditionChannel0() : base(13) { }
    }

    public class DriverOutputWasFaultConditionChannel1 : AbstractIcc4CPwmError
    {
        public DriverOutputWasFaultConditionChannel1() : base(14) { }
    }

    public class DriverOutputWasFaultConditionChannel2 : AbstractIcc4CPwmError
    {
        public DriverOutputWasFaultConditionChannel2() : base(15) { }
    }

    public class DriverOutputWasFaultConditionChannel3 : AbstractIcc4CPwmError
    {
        public DriverOutputWasFaultConditionChannel3() : base(16) { }
    }

    public class DriverTemperatureOverHeatFault : AbstractIcc4CPwmError
    {
        public DriverTemperatureOverHeatFault() : base(17) { }
    }

    public class DriverTemperatureWasOverheated : AbstractIcc4CPwmError
    {
        public DriverTemperatureWasOverheated() : base(18) { }
    }

    public class EepromParsingError : AbstractIcc4CPwmError
    {
        public EepromParsingError() : base(19) { }
    }

    public class EepromParsingErrorOccurred : AbstractIcc4CPwmError
    {
        public EepromParsingErrorOccurred() : base(20) { }
    }

    public class I2CCommunicationError : AbstractIcc4CPwmError
    {
        public I2CCommunicationError() : base(21) { }
    }

    public class I2CHadCommunicationError : AbstractIcc4CPwmError
    {
        public I2CHadCommunicationError() : base(22) { }
    }

    public class McuOverload : AbstractIcc4CPwmError
    {
        public McuOverload() : base(23) { }
    }

    public class OverCurrentFaultChannel0 : AbstractIcc4CPwmError
    {
        public OverCurrentFaultChannel0() : base(24) { }
    }

    public class OverCurrentFaultChannel1 : AbstractIcc4CPwmError
    {
        public OverCurrentFaultChannel1() : base(25) { }
    }

    public class OverCurrentFaultChannel2 : AbstractIcc4CPwmError
    {
        public OverCurrentFaultChannel2() : base(26) { }
    }

    public class OverCurrentFaultChannel3 : AbstractIcc4CPwmError
    {
        public OverCurrentFaultChannel3() : base(27) { }
    }

    public class OverCurrentFaultWasOnChannel0 : AbstractIcc4CPwmError
    {
        public OverCurrentFaultWasOnChannel0() : base(28) { }
    }

    public class OverCurrentFaultWasOnChannel1 : AbstractIcc4CPwmError
    {
        public OverCurrentFaultWasOnChannel1() : base(29) { }
    }

    public class OverCurrentFaultWasOnChannel2 : AbstractIcc4CPwmError
    {
        public OverCurrentFaultWasOnChannel2() : base(30) { }
    }

    public class OverCurrentFaultWasOnChannel3 : AbstractIcc4CPwmError
    {
        public OverCurrentFaultWasOnChannel3() : base(31) { }
    }

    public class SensorOutOfRange : AbstractIcc4CPwmError
    {
        public SensorOutOfRange() : base(32) { }
    }

    public class SensorWasOutOfRange : AbstractIcc4CPwmError
    {
        public SensorWasOutOfRange() : base(33) { }
    }
}
