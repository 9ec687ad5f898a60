// Stand-in for the ICC-4C PWM board SDK (ICC4cPwmSdk, not served by any registry): the enums and
// data objects the ICC_4c_Pwm module passes to and gets from the board, written from its callers.
// Names the module uses for one meaning are aliases of one value.
using System.Collections.Generic;

namespace ICC4cPwmSdk.Dtos
{
    public enum EChannel
    {
        Channel0,
        Channel1,
        Channel2,
        Channel3,
    }

    /// <summary>
    /// The input-signal panel of a product; its value indexes the product's channel list.
    /// </summary>
    public enum EIcc4CInputSystemChannel
    {
        Ch1,
        Ch2,
    }

    public enum EICC4cPwmUnitType
    {
        Current,
        FocalPower,
        CurrentInMilliAmper,
        AMP = Current,
        Ampere = Current,
        COnverter = Current,
        EICC4cPwmVoltage = Current,
        DIOP = FocalPower,
        Diopter = FocalPower,
        EICC4cPwmDiopter = FocalPower,
    }

    public enum EIcc4cControlModeSystems
    {
        Correction,
        NormalOperating,
        hOpticParameter,
    }

    public enum ESignalGeneratorShape
    {
        Sine,
        Triangle,
        Pulse,
        Square,
        Sawtooth,
        Staircase,
    }

    public enum EInputInterFace
    {
        Usb,
        Uart,
        I2C,
        Spi,
    }

    public enum ESlaveNumberOfRegisters
    {
        [System.ComponentModel.Description("8")] Eight = 8,
        [System.ComponentModel.Description("16")] Sixteen = 16,
    }
}

namespace ICC4cPwmSdk.Device
{
    using ICC4cPwmSdk.Dtos;

    public enum EInputSignalStageSystem
    {
        StaticInput,
        SignalGenerator,
        AnalogInput,
        ArbitraryVector,
        InputFocalPower,
        ClosedLoopInputCurrentMode,
        DC_STATIC = StaticInput,
        Generator = SignalGenerator,
        Voltage = AnalogInput,
        LinearIpCurveMapping = AnalogInput,
        DC_PATTERN = ArbitraryVector,
        ContinuousInputSignalAndArbitraryStimulationWaveform = ArbitraryVector,
    }

    public enum EExternalTriggerType
    {
        None,
        Transition,
        Frame,
        IndividualEdge,
    }

    public enum EExtrapolationType
    {
        Constant,
        Linear,
    }

    public enum EPwmFrequency
    {
        Frequency1Khz,
        Frequency10Khz,
        Frequency20Khz,
        Frequency100Khz,
    }

    public enum EConnectedDeviceType
    {
        None,
        Lens,
        Xpr,
        Unknown,
    }

    public enum EAutoConfig
    {
        Disabled,
        Enabled,
    }

    public static class EPwmFrequencyExtender
    {
        private static readonly int[] Frequencies = {1000, 10000, 20000, 100000};

        public static int ConvertEPwmFrequencyToInt(EPwmFrequency frequency) => Frequencies[(int) frequency];

        public static EPwmFrequency ConvertIntToEPwmFrequency(int frequency) => (EPwmFrequency) System.Array.IndexOf(Frequencies, frequency);
    }

    public class CurrentLimitsDto
    {
        public CurrentLimitsDto(float minimum, float maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public float Minimum { get; }

        public float Maximum { get; }
    }

    public class ChannelsIoutVout
    {
        public ChannelsIoutVout(float[] iout, float[] vout)
        {
            Iout = iout;
            Vout = vout;
        }

        public IEnumerable<float> Iout { get; }

        public float[] Vout { get; }
    }

    public class InputOutputCurrentAndVoltageDto
    {
        public InputOutputCurrentAndVoltageDto(float inputVoltage, float inputCurrent, float feVoltage)
        {
            InputVoltage = inputVoltage;
            InputCurrent = inputCurrent;
            FeVoltage = feVoltage;
        }

        public float InputVoltage { get; }

        public float InputCurrent { get; }

        public float FeVoltage { get; }
    }

    public class SignalGeneratorParametersDto
    {
        public SignalGeneratorParametersDto(float amplitude, float frequency, float offset, float phaseDelay, ESignalGeneratorShape shape,
            bool running, EICC4cPwmUnitType unit, float dutyCycle, int stairsNumber)
        {
            Amplitude = amplitude;
            Frequency = frequency;
            Offset = offset;
            PhaseDelay = phaseDelay;
            Shape = shape;
            WaveformRun = running;
            UnitType = unit;
            DutyCycle = dutyCycle;
            StairsNubmer = stairsNumber;
        }

        public float Amplitude { get; }
        public float Frequency { get; }
        public float Offset { get; }
        public float PhaseDelay { get; }
        public ESignalGeneratorShape Shape { get; }
        public bool WaveformRun { get; }
        public EICC4cPwmUnitType UnitType { get; }
        public float DutyCycle { get; }
        public int StairsNubmer { get; }
    }
}
