// Stand-in for the ICC-4C PWM board SDK (ICC4cPwmSdk): a simulated board. It keeps every value
// written to it in memory, per channel, and answers reads from there (a value never written reads
// as its type's default). The memory belongs to the board's serial number, so controllers of one
// board share it as they would share the hardware; Simulate and Peek let a test set what the board
// measures and see what was sent to it. Partial, so other parts can add members in their own file.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using GeneralModuleCore.Device.Properties;
using ICC4cPwmSdk.Dtos;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;

namespace ICC4cPwmSdk.Device
{
    public class DeviceErrorState : IDeviceErrorState
    {
        public DeviceErrorState(int code, EDeviceErrorType errorType = EDeviceErrorType.Error)
        {
            Code = code;
            ErrorType = errorType;
        }

        public int Code { get; }

        public EDeviceErrorType ErrorType { get; }
    }

    public partial class Icc4CPwmDeviceController : IIcc4CPwmDeviceController
    {
        private const int DeviceEepromSize = 256;

        private static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, object>> Boards =
            new ConcurrentDictionary<string, ConcurrentDictionary<string, object>>();

        public Icc4CPwmDeviceController(ElectronicProperties electronicsType, bool isEthernetConnection)
        {
            ElectronicsType = electronicsType;
            Write("EthernetConnection", isEthernetConnection);
        }

        private ConcurrentDictionary<string, object> Memory => BoardMemory(ElectronicsType.SerialNumber);

        private static ConcurrentDictionary<string, object> BoardMemory(string serialNumber) =>
            Boards.GetOrAdd(serialNumber ?? string.Empty, _ => new ConcurrentDictionary<string, object>());

        /// <summary>
        /// Sets what the board with this serial number measures or holds, as if it were written.
        /// </summary>
        public static void Simulate(string serialNumber, string register, object value, object at = null) =>
            BoardMemory(serialNumber)[register + at] = value;

        public static object Peek(string serialNumber, string register, object at = null) =>
            BoardMemory(serialNumber).TryGetValue(register + at, out var value) ? value : null;

        private T Read<T>(string register, object at = null, T initial = default(T))
        {
            if (Memory.TryGetValue(register + at, out var value))
            {
                return (T) value;
            }

            return typeof(T) == typeof(string) && initial == null ? (T) (object) string.Empty : initial;
        }

        private void Write(string register, object value, object at = null) => Memory[register + at] = value;

        private byte[] Eeprom(EChannel channel) => (byte[]) Memory.GetOrAdd("DeviceEeprom" + channel, _ => new byte[DeviceEepromSize]);

        public ElectronicProperties ElectronicsType { get; }

        public ProductProperties[] ProductTypesList => Read("ProductTypesList", null, new ProductProperties[0]);

        public bool Connect(IDevicePort port) => Connect();

        public bool Connect(IIpAddressPortPair ipPair) => Connect();

        private bool Connect()
        {
            Write("Connected", true);
            return true;
        }

        public void Disconnect(bool cleanUp) => Write("Connected", false);

        public bool IsConnected() => Read<bool>("Connected");

        public bool Reconnect() => Connect();

        public void CleanUpDevice() => Write("Connected", false);

        public IProperty[] GetElectronicProperties() => new IProperty[]
        {
            new ElectronicTypeProperty(ElectronicsType.Type.Type),
            new ElectronicSerialNumberProperty(ElectronicsType.SerialNumber),
            new BoardVersionProperty(Read<string>("BoardVersion")),
            new Properties.OccupiedChannelsProperty(ProductTypesList.SelectMany(GetChannels).Distinct().ToList())
        };

        public IProperty[] GetProductProperties(ProductProperties product) => new IProperty[]
        {
            new ProductTypeProperty(product.Type.Type),
            new ProductSerialNumberProperty(product.SerialNumber)
        };

        public IDeviceErrorState[] GetDeviceErrorsAndWarnings() =>
            Read("ErrorCodes", null, new int[0]).Select(code => (IDeviceErrorState) new DeviceErrorState(code)).ToArray();

        public void ResetErrorFlags() => Write("ErrorCodes", new int[0]);

        public void AssignProducts()
        {
        }

        public bool IsProductRefreshAllowed() => true;

        public bool GoToDfuMode() => true;

        public bool ChangeModeToPro() => true;

        public bool ChangeModeToSimple() => true;

        public string GetElectronicSerialNumber() => ElectronicsType.SerialNumber;

        /// <summary>
        /// The fitted products hold the board's channels in the order they are listed: an XPR two
        /// of them, one an axis, any other product one. A product not fitted has none.
        /// </summary>
        public List<EChannel> GetChannels(ProductProperties product)
        {
            var first = 0;
            foreach (var fitted in ProductTypesList)
            {
                var count = fitted.Type.Type.StartsWith("XPR") ? 2 : 1;
                if (fitted.Equals(product)) return Enumerable.Range(first, count).Select(channel => (EChannel) channel).ToList();
                first += count;
            }

            return new List<EChannel>();
        }

        public List<EConnectedDeviceType> GetProductType(EChannel channel) => new List<EConnectedDeviceType> {Read<EConnectedDeviceType>("DeviceType", channel)};

        public List<EConnectedDeviceType> GetConnectedDeviceTypes() => GetDeviceType(EChannel.Channel0, EChannel.Channel1, EChannel.Channel2, EChannel.Channel3);

        public byte[] GetDeviceEepromBytes(EChannel channel, int index, int length) => Eeprom(channel).Skip(index).Take(length).ToArray();

        public void SetInputSignalStageSystem(EChannel channel, EInputSignalStageSystem system) => Write("InputSignalStageSystem", system, channel);

        public EInputSignalStageSystem GetInputSignalStageSystem(EChannel channel) => Read<EInputSignalStageSystem>("InputSignalStageSystem", channel);

        public void SetInputSignalStaticInputCurrent(EChannel channel, float value) => Write("InputSignalStaticInputCurrent", value, channel);

        public float GetInputSignalStaticInputCurrent(EChannel channel) => Read<float>("InputSignalStaticInputCurrent", channel);

        public float GetLensCompensationOutputCurrent(EChannel channel) => Read<float>("LensCompensationOutputCurrent", channel);

        public float GetLensCompensationOutputDiopter(EChannel channel) => Read<float>("LensCompensationOutputDiopter", channel);

        /// <summary>
        /// One running flag a channel, as the board keeps one running register a channel.
        /// </summary>
        public void SetInputSignalVectorPatternRunning(EChannel[] channels, bool[] running)
        {
            if (running.Length != channels.Length) throw new ArgumentException("One running flag is needed for each channel.", nameof(running));
            for (var i = 0; i < channels.Length; i++) Write("InputSignalVectorPatternRunning", running[i], channels[i]);
        }

        public bool[] GetInputSignalVectorPatternRunning(EChannel[] channels) => channels.Select(channel => Read<bool>("InputSignalVectorPatternRunning", channel)).ToArray();

        public void SetInputSignalVectorPatternUnitType(EChannel channel, EICC4cPwmUnitType unitType) => Write("InputSignalVectorPatternUnitType", unitType, channel);

        public void SetInputSignalVectorPatternSamplingFrequency(EChannel channel, float samplingFrequency) => Write("InputSignalVectorPatternSamplingFrequency", samplingFrequency, channel);

        public void SetInputSignalVectorPatternValues(EChannel channel0, IList<float> values, int requiredStartIndex = 0, bool isSecondPart = false)
        {
            var stored = isSecondPart ? GetInputSignalVectorPatternValues(channel0).Take(requiredStartIndex) : Enumerable.Empty<float>();
            Write("InputSignalVectorPatternValues", stored.Concat(values).ToList(), channel0);
        }

        public void ReparseDeviceEeprom(EChannel channel)
        { }

        public void LockDeviceEepromWriting(EChannel channel) => Write("DeviceEepromWritingUnlocked", false, channel);

        public void UnlockDeviceEepromWriting(EChannel channel) => Write("DeviceEepromWritingUnlocked", true, channel);

        public void SetDeviceEepromBytes(EChannel channel, int index, byte[] bytes)
        {
            if (!Read<bool>("DeviceEepromWritingUnlocked", channel)) return;
            var eeprom = Eeprom(channel);
            Array.Copy(bytes, 0, eeprom, index, Math.Min(bytes.Length, eeprom.Length - index));
        }

        public float GetDeviceTemperatureThreshold(EChannel channel) => Read<float>("DeviceTemperatureThreshold", channel);

        public void SetDeviceTemperatureThreshold(EChannel channel, float temperatureThreshold) => Write("DeviceTemperatureThreshold", temperatureThreshold, channel);

        public float GetBoardOutputTemperatureThreshold() => Read<float>("BoardOutputTemperatureThreshold");

        public void SetBoardOutputTemperatureThreshold(float temperatureThreshold) => Write("BoardOutputTemperatureThreshold", temperatureThreshold);

        public float ReadBoardOutputTemperature() => Read<float>("BoardOutputTemperature");

        public float GetBoardPowerTemperatureThreshold() => Read<float>("BoardPowerTemperatureThreshold");

        public void SetBoardPowerTemperatureThreshold(float temperatureThreshold) => Write("BoardPowerTemperatureThreshold", temperatureThreshold);

        public float ReadBoardPowerTemperature() => Read<float>("BoardPowerTemperature");

        public void SetInputSignalStaticInputFocalPower(EChannel channel, float value) => Write("InputSignalStaticInputFocalPower", value, channel);

        public float GetInputSignalStaticInputFocalPower(EChannel channel) => Read<float>("InputSignalStaticInputFocalPower", channel);

        public void SetInputSignalSignalGeneratorRunning(EChannel channel, bool value) => Write("InputSignalSignalGeneratorRunning", value, channel);

        public SignalGeneratorParametersDto GetSignalGeneratorParameters(EChannel channel) => new SignalGeneratorParametersDto(GetInputSignalSignalGeneratorAmplitude(channel), GetInputSignalSignalGeneratorFrequency(channel),
            GetInputSignalSignalGeneratorOffset(channel), GetInputSignalSignalGeneratorPhaseDelay(channel), GetInputSignalSignalGeneratorShape(channel),
            GetInputSignalSignalGeneratorRunning(channel), GetInputSignalSignalGeneratorUnit(channel), GetInputSignalSignalGeneratorDutyCycles(channel),
            GetInputSignalSignalGeneratorStairNumber(channel));

        public void SetInputSignalSignalGeneratorUnit(EChannel channel, EICC4cPwmUnitType unitType) => Write("InputSignalSignalGeneratorUnit", unitType, channel);

        public void SetInputSignalSignalGeneratorAmplitude(EChannel channel, float value) => Write("InputSignalSignalGeneratorAmplitude", value, channel);

        public void SetInputSignalSignalGeneratorFrequency(EChannel channel, float value) => Write("InputSignalSignalGeneratorFrequency", value, channel);

        public void SetInputSignalSignalGeneratorOffset(EChannel channel, float value) => Write("InputSignalSignalGeneratorOffset", value, channel);

        public void SetInputSignalSignalGeneratorPhaseDelay(EChannel channel, float value) => Write("InputSignalSignalGeneratorPhaseDelay", value, channel);

        public void SetInputSignalSignalGeneratorShape(EChannel channel, ESignalGeneratorShape value) => Write("InputSignalSignalGeneratorShape", value, channel);

        public void SetSignalGeneratorParameters(EChannel channel, SignalGeneratorParametersDto parameters)
        {
            SetInputSignalSignalGeneratorAmplitude(channel, parameters.Amplitude);
            SetInputSignalSignalGeneratorFrequency(channel, parameters.Frequency);
            SetInputSignalSignalGeneratorOffset(channel, parameters.Offset);
            SetInputSignalSignalGeneratorPhaseDelay(channel, parameters.PhaseDelay);
            SetInputSignalSignalGeneratorShape(channel, parameters.Shape);
            SetInputSignalSignalGeneratorRunning(channel, parameters.WaveformRun);
            SetInputSignalSignalGeneratorUnit(channel, parameters.UnitType);
            SetInputSignalSignalGeneratorDutyCycles(channel, parameters.DutyCycle);
            SetInputSignalSignalGeneratorStairNumber(channel, parameters.StairsNubmer);
        }

        public void SetInputConditioningOffsetAndScaleOffset(EChannel channel, float offset) => Write("InputConditioningOffsetAndScaleOffset", offset, channel);

        public void SetInputConditioningOffsetAndScaleScale(EChannel channel, float scale) => Write("InputConditioningOffsetAndScaleScale", scale, channel);

        public float GetInputConditioningOffsetAndScaleOffset(EChannel channel) => Read<float>("InputConditioningOffsetAndScaleOffset", channel);

        public float GetInputConditioningOffsetAndScaleScale(EChannel channel) => Read<float>("InputConditioningOffsetAndScaleScale", channel);

        public EIcc4cControlModeSystems GetControlModeStageSystem(EChannel channel) => Read<EIcc4cControlModeSystems>("ControlModeStageSystem", channel);

        public void SetControlModeStageSystem(EChannel channel, EIcc4cControlModeSystems system) => Write("ControlModeStageSystem", system, channel);

        public InputOutputCurrentAndVoltageDto GetBoardInputOutputCurrentAndVoltage() => new InputOutputCurrentAndVoltageDto(Read<float>("InputVoltage"), Read<float>("InputCurrent"), Read<float>("FeVoltageReading"));

        public float GetMinimumCurrent(EChannel channel) => Read<float>("MinimumCurrent", channel);

        public float GetMaximumCurrent(EChannel channel) => Read<float>("MaximumCurrent", channel);

        public CurrentLimitsDto GetMinimumAndMaximumCurrent(EChannel channel) => new CurrentLimitsDto(GetMinimumCurrent(channel), GetMaximumCurrent(channel));

        public void SetFrontEndVoltage(float frontEndVoltage) => Write("FrontEndVoltage", frontEndVoltage);

        public float GetFrontEndVoltage() => Read<float>("FrontEndVoltage");

        public EChannel GetEepromActiveChannel() => Read<EChannel>("EepromActiveChannel");

        public void SetEepromActiveChannel(EChannel channel) => Write("EepromActiveChannel", channel);

        public int GetEepromVersion(EChannel channel) => Read<int>("EepromVersion", channel);

        public int GetEepromSubVersion(EChannel channel) => Read<int>("EepromSubVersion", channel);

        public int GetEepromPartConfiguration(EChannel channel) => Read<int>("EepromPartConfiguration", channel);

        public int GetPartConfigurationVersion(EChannel channel) => Read<int>("PartConfigurationVersion", channel);

        public int GetOqcResult(EChannel channel) => Read<int>("OqcResult", channel);

        public uint GetProductionTimeStamp(EChannel channel) => Read<uint>("ProductionTimeStamp", channel);

        public int GetDeviceEepromSize(EChannel channel) => Eeprom(channel).Length;

        public List<float> GetInputSignalVectorPatternValues(EChannel channel) => Read("InputSignalVectorPatternValues", channel, new List<float>());

        public EICC4cPwmUnitType GetInputSignalVectorPatternUnitType(EChannel channel) => Read<EICC4cPwmUnitType>("InputSignalVectorPatternUnitType", channel);

        public float GetInputSignalVectorPatternSamplingFrequency(EChannel channel) => Read<float>("InputSignalVectorPatternSamplingFrequency", channel);

        public float GetInputSignalVectorPatternMinimumSamplingFrequency(EChannel channel) => Read<float>("InputSignalVectorPatternMinimumSamplingFrequency", channel);

        public float GetInputSignalVectorPatternMaximumSamplingFrequency(EChannel channel) => Read<float>("InputSignalVectorPatternMaximumSamplingFrequency", channel);

        public int GetInputSignalVectorPatternCycles(EChannel channel) => Read<int>("InputSignalVectorPatternCycles", channel);

        public void SetInputSignalVectorPatternCycles(EChannel channel, int cycles) => Write("InputSignalVectorPatternCycles", cycles, channel);

        public EExternalTriggerType GetInputSignalVectorPatternExternalTrigger(EChannel channel) => Read<EExternalTriggerType>("InputSignalVectorPatternExternalTrigger", channel);

        public void SetInputSignalVectorPatternExternalTrigger(EChannel channel, EExternalTriggerType triggerType) => Write("InputSignalVectorPatternExternalTrigger", triggerType, channel);

        public bool GetExternalTriggerGpioEnabled(EChannel channel) => Read<bool>("ExternalTriggerGpioEnabled", channel);

        public void SetExternalTriggerGpioEnabled(EChannel channel, bool enabled) => Write("ExternalTriggerGpioEnabled", enabled, channel);

        public EICC4cPwmUnitType GetInputSignalSignalGeneratorUnit(EChannel channel) => Read<EICC4cPwmUnitType>("InputSignalSignalGeneratorUnit", channel);

        public bool GetInputSignalSignalGeneratorRunning(EChannel channel) => Read<bool>("InputSignalSignalGeneratorRunning", channel);

        public ESignalGeneratorShape GetInputSignalSignalGeneratorShape(EChannel channel) => Read<ESignalGeneratorShape>("InputSignalSignalGeneratorShape", channel);

        public float GetInputSignalSignalGeneratorFrequency(EChannel channel) => Read<float>("InputSignalSignalGeneratorFrequency", channel);

        public float GetInputSignalSignalGeneratorAmplitude(EChannel channel) => Read<float>("InputSignalSignalGeneratorAmplitude", channel);

        public float GetInputSignalSignalGeneratorOffset(EChannel channel) => Read<float>("InputSignalSignalGeneratorOffset", channel);

        public float GetInputSignalSignalGeneratorPhaseDelay(EChannel channel) => Read<float>("InputSignalSignalGeneratorPhaseDelay", channel);

        public int GetInputSignalSignalGeneratorCycles(EChannel channel) => Read<int>("InputSignalSignalGeneratorCycles", channel);

        public void SetInputSignalSignalGeneratorCycles(EChannel channel, int cycles) => Write("InputSignalSignalGeneratorCycles", cycles, channel);

        public float GetInputSignalSignalGeneratorDutyCycles(EChannel channel) => Read<float>("InputSignalSignalGeneratorDutyCycles", channel);

        public void SetInputSignalSignalGeneratorDutyCycles(EChannel channel, float dutyCycles) => Write("InputSignalSignalGeneratorDutyCycles", dutyCycles, channel);

        public bool GetInputSignalSignalGeneratorExternalTrigger(EChannel channel) => Read<bool>("InputSignalSignalGeneratorExternalTrigger", channel);

        public void SetInputSignalSignalGeneratorExternalTrigger(EChannel channel, bool trigger) => Write("InputSignalSignalGeneratorExternalTrigger", trigger, channel);

        public void ResetFirmware()
        { }

        public bool GetFrontEndPowerState() => Read<bool>("FrontEndPowerState");

        public void SetFontEndPowerState(bool state) => Write("FrontEndPowerState", state);

        public EPwmFrequency GetOutputStagePwmFrequency() => Read<EPwmFrequency>("OutputStagePwmFrequency");

        public void SetOutputStagePwmFrequency(EPwmFrequency frequency) => Write("OutputStagePwmFrequency", frequency);

        public bool GetOutputStageEnabled(EChannel channel) => Read<bool>("OutputStageEnabled", channel);

        public void SetOutputStageEnabled(EChannel channel, bool enabled) => Write("OutputStageEnabled", enabled, channel);

        public float GetAdcI(EChannel channel) => Read<float>("AdcI", channel);

        public float GetAdcV(EChannel channel) => Read<float>("AdcV", channel);

        public int GetDevPower(EChannel channel) => Read<int>("DevPower", channel);

        public void SetDevPower(EChannel channel, int power) => Write("DevPower", power, channel);

        public List<EConnectedDeviceType> GetDeviceType(params EChannel[] channel) => channel.Select(each => Read<EConnectedDeviceType>("DeviceType", each)).ToList();

        public float GetUin() => Read<float>("Uin");

        public float GetIin() => Read<float>("Iin");

        public float GetUfe() => Read<float>("Ufe");

        public float GetAnalogIn(EChannel channel) => Read<float>("AnalogIn", channel);

        public float GetResistance(EChannel channel) => Read<float>("Resistance", channel);

        public EAutoConfig GetAutoConfig() => Read<EAutoConfig>("AutoConfig");

        public void SetAutoConfig(EAutoConfig autoConfig) => Write("AutoConfig", autoConfig);

        public List<byte> GetI2CList(EChannel channel) => Read("I2CList", channel, new List<byte>());

        public string GetBoardIpAddress() => Read<string>("BoardIpAddress");

        public string GetBoardIpSubnetMask() => Read<string>("BoardIpSubnetMask");

        public string GetBoardIpDns() => Read<string>("BoardIpDns");

        public string GetBoardIpGateway() => Read<string>("BoardIpGateway");

        public void SetBoardIpGateway(string value) => Write("BoardIpGateway", value);

        public EPwmFrequency GetBoardEepromPwmFrequency() => Read<EPwmFrequency>("BoardEepromPwmFrequency");

        public int GetDeviceDetectChannelMask() => Read<int>("DeviceDetectChannelMask");

        public long GetCalibrationTimeStamp() => Read<long>("CalibrationTimeStamp");

        public void SetFeVoltage(float value) => Write("FeVoltage", value);

        public int GetBoardEepromVersion() => Read<int>("BoardEepromVersion");

        public int GetBoardEepromSubVersion() => Read<int>("BoardEepromSubVersion");

        public int GetBoardPartConfiguration() => Read<int>("BoardPartConfiguration");

        public int GetBoardPartConfigurationVersion() => Read<int>("BoardPartConfigurationVersion");

        public string GetBoardMacAddress() => Read("BoardMacAddress", null, "00:00:00:00:00:00");

        public void SetBoardIpAddress(string value) => Write("BoardIpAddress", value);

        public void SetBoardIpSubnetMask(string value) => Write("BoardIpSubnetMask", value);

        public void SetBoardIpDns(string value) => Write("BoardIpDns", value);

        public string GetBoardIpV6Address() => Read<string>("BoardIpV6Address");

        public void SetBoardIpV6Address(string value) => Write("BoardIpV6Address", value);

        public string GetBoardIpv6SubnetMask() => Read<string>("BoardIpv6SubnetMask");

        public string GetBoardIpv6Dns() => Read<string>("BoardIpv6Dns");

        public string GetBoardIpv6Gateway() => Read<string>("BoardIpv6Gateway");

        public void SetBoardIpv6SubnetMask(string value) => Write("BoardIpv6SubnetMask", value);

        public void SetBoardIpv6Dns(string value) => Write("BoardIpv6Dns", value);

        public void SetBoardIpv6Gateway(string value) => Write("BoardIpv6Gateway", value);

        public int GetBoardTcpIpPort() => Read<int>("BoardTcpIpPort");

        public void SetBoardTcpIpPort(int value) => Write("BoardTcpIpPort", value);

        public int GetBoardUdpPort() => Read<int>("BoardUdpPort");

        public void SetBoardUdpPort(int value) => Write("BoardUdpPort", value);

        public bool IsDhcpEnabled() => Read<bool>("DhcpEnabled");

        public void SetDhcpEnabled(bool enabled) => Write("DhcpEnabled", enabled);

        public byte GetBoardI2CSlaveAddress() => Read<byte>("BoardI2CSlaveAddress");

        public void SetI2CSlaveAddress(byte value) => Write("BoardI2CSlaveAddress", value);

        public bool IsFeAutostartEnabled() => Read<bool>("FeAutostartEnabled");

        public void SetFeAutostart(bool enabled) => Write("FeAutostartEnabled", enabled);

        public float GetFeVoltage() => Read<float>("FeVoltage");

        public void SetBoardEepromPwmFrequency(EPwmFrequency frequency) => Write("BoardEepromPwmFrequency", frequency);

        public void SetDeviceDetectChannelMask(int value) => Write("DeviceDetectChannelMask", value);

        public int GetDevice3V3StateChannelMask() => Read<int>("Device3V3StateChannelMask");

        public void SetDevice3V3StateChannelMask(int value) => Write("Device3V3StateChannelMask", value);

        public float GetMinLimitForScrollingFlag(EChannel channel) => Read<float>("MinLimitForScrollingFlag", channel);

        public float GetMinLimitForRedFlag(EChannel channel) => Read<float>("MinLimitForRedFlag", channel);

        public float GetMinLimitForYellowFlag(EChannel channel) => Read<float>("MinLimitForYellowFlag", channel);

        public float GetMaxLimitForYellowFlag(EChannel channel) => Read<float>("MaxLimitForYellowFlag", channel);

        public float GetMaxLimitForRedFlag(EChannel channel) => Read<float>("MaxLimitForRedFlag", channel);

        public float GetMaxLimitForScrollingFlag(EChannel channel) => Read<float>("MaxLimitForScrollingFlag", channel);

        public float GetGuaranteedTemperatureMax(EChannel channel) => Read<float>("GuaranteedTemperatureMax", channel);

        public float GetGuaranteedTemperatureMin(EChannel channel) => Read<float>("GuaranteedTemperatureMin", channel);

        public void SetGuaranteedTemperatureMax(EChannel channel, float value) => Write("GuaranteedTemperatureMax", value, channel);

        public void SetGuaranteedTemperatureMin(EChannel channel, float value) => Write("GuaranteedTemperatureMin", value, channel);

        public int ReadNumberOfAvailableSnapshots() => Read<int>("NumberOfAvailableSnapshots");

        public int ReadSnapshotManagerErrorValue() => Read<int>("SnapshotManagerErrorValue");

        public int ReadSnapshotManagerErrorSystemId() => Read<int>("SnapshotManagerErrorSystemId");

        public int ReadSnapshotManagerErrorRegisterId() => Read<int>("SnapshotManagerErrorRegisterId");

        public int ReadStartupSnapshotNumber() => Read<int>("StartupSnapshotNumber");

        public void LoadSnapshot(int snapshotNumber)
        {
            foreach (var register in Read("Snapshot", snapshotNumber, new Dictionary<string, object>())) Memory[register.Key] = register.Value;
        }

        public bool SaveSnapshot(int snapshotNumber)
        {
            var registers = Memory.Where(register => !register.Key.StartsWith("Snapshot")).ToDictionary(register => register.Key, register => register.Value);
            Write("Snapshot", registers, snapshotNumber);
            return true;
        }

        public void SaveMemoryPersistence() => Write("PersistedSnapshots", Memory.Keys.Where(key => key.StartsWith("Snapshot")).ToList());

        public void WriteStartupSnapshotNumber(int startupSnapshotNumber) => Write("StartupSnapshotNumber", startupSnapshotNumber);

        public float GetLoggerMinimumSamplingRate() => Read<float>("LoggerMinimumSamplingRate");

        public float GetLoggerMaximumSamplingRate() => Read<float>("LoggerMaximumSamplingRate");

        public float GetLoggerSamplingRate() => Read<float>("LoggerSamplingRate");

        public void SetLoggerSamplingRate(float samplingRate) => Write("LoggerSamplingRate", samplingRate);

        public void SetLoggedRegisterAddress(int registerNumber, ushort registerAddress) => Write("LoggedRegisterAddress", registerAddress, registerNumber);

        public int GetLoggedRegisterAddress(int registerNumber) => Read<ushort>("LoggedRegisterAddress", registerNumber);

        public void StartLogger() => Write("LoggerRunning", true);

        public void StopLogger() => Write("LoggerRunning", false);

        public float[] ReadLoggerRegisterLog(int registerNumber, int startIndex, int numberOfLoggedValues) => Read("LoggerRegisterLog", GetLoggedRegisterAddress(registerNumber), new float[0]).Skip(startIndex).Take(numberOfLoggedValues).ToArray();

        public void SetAnalogInputCurrentMin(EChannel channel, float value) => Write("AnalogInputCurrentMin", value, channel);

        public void SetAnalogInputCurrentMax(EChannel channel, float value) => Write("AnalogInputCurrentMax", value, channel);

        public float GetAnalogInputCurrentMax(EChannel channel) => Read<float>("AnalogInputCurrentMax", channel);

        public float GetAnalogInputCurrentMin(EChannel channel) => Read<float>("AnalogInputCurrentMin", channel);

        public void SetAnalogInputDiopterMin(EChannel channel, float value) => Write("AnalogInputDiopterMin", value, channel);

        public void SetAnalogInputDiopterMax(EChannel channel, float value) => Write("AnalogInputDiopterMax", value, channel);

        public float GetAnalogInputDiopterMax(EChannel channel) => Read<float>("AnalogInputDiopterMax", channel);

        public float GetAnalogInputDiopterMin(EChannel channel) => Read<float>("AnalogInputDiopterMin", channel);

        public void SetAnalogInputVoltagePoints(EChannel channel, float[] voltages) => Write("AnalogInputVoltagePoints", voltages, channel);

        public void SetAnalogInputValuePoints(EChannel channel, float[] focalPowers) => Write("AnalogInputValuePoints", focalPowers, channel);

        public void SetAnalogInputType(EChannel channel, EICC4cPwmUnitType type) => Write("AnalogInputType", type, channel);

        public void SetLinearOutputStageCurrentLimit(EChannel channel, float value) => Write("LinearOutputStageCurrentLimit", value, channel);

        public void SetLinearOutputStageAverageLimitPeriod(EChannel channel, float value) => Write("LinearOutputStageAverageLimitPeriod", value, channel);

        public void SetLinearOutputStageAverageLimitSum(EChannel channel, float value) => Write("LinearOutputStageAverageLimitSum", value, channel);

        public void SetLinearOutputStageCooldownPeriod(EChannel channel, float value) => Write("LinearOutputStageCooldownPeriod", value, channel);

        public float GetLinearOutputStageCurrentLimit(EChannel channel) => Read<float>("LinearOutputStageCurrentLimit", channel);

        public float GetLinearOutputStageAverageLimitPeriod(EChannel channel) => Read<float>("LinearOutputStageAverageLimitPeriod", channel);

        public float GetLinearOutputStageCooldownPeriod(EChannel channel) => Read<float>("LinearOutputStageCooldownPeriod", channel);

        public float GetLinearOutputStageAverageLimitSum(EChannel channel) => Read<float>("LinearOutputStageAverageLimitSum", channel);

        public void SetLinearOutputStageOutputDisabled(EChannel channel, bool value) => Write("LinearOutputStageOutputDisabled", value, channel);

        public bool GetLinearOutputStageOutputDisabled(EChannel channel) => Read<bool>("LinearOutputStageOutputDisabled", channel);

        public void SetAnalogInputExtrapolation(EChannel channel, EExtrapolationType extrapolation) => Write("AnalogInputExtrapolation", extrapolation, channel);

        public int GetMcuLoad() => Read<int>("McuLoad");

        public void SafelyRemoveProduct(ProductProperties productProperties) =>
            Write("ProductTypesList", ProductTypesList.Where(product => !product.Equals(productProperties)).ToArray());

        public void SetMinMaxCurrentOnChannel(EChannel channel, float minimumCurrent, float maximumCurrent)
        {
            Write("MinimumCurrent", minimumCurrent, channel);
            Write("MaximumCurrent", maximumCurrent, channel);
        }

        public void SetGpioState(int value) => Write("GpioState", value);

        public int GetGpioState() => Read<int>("GpioState");

        public void SetInputInterface(EInputInterFace value) => Write("InputInterface", value);

        public EInputInterFace GetInputInterface() => Read<EInputInterFace>("InputInterface");

        public void SetDeviceDetectOverrideVirtualSwitches(bool channel0, bool channel1, bool channel2, bool channel3) => Write("DeviceDetectOverrideVirtualSwitches", new[] {channel0, channel1, channel2, channel3});

        public bool[] GetDeviceDetectOverrideVirtualSwitches() => Read("DeviceDetectOverrideVirtualSwitches", null, new bool[4]);

        public bool IsEcc() => Read<bool>("Ecc");

        public ESlaveNumberOfRegisters GetSlaveNumberOfRegisters() => Read<ESlaveNumberOfRegisters>("SlaveNumberOfRegisters");

        public void SetSlaveNumberOfRegisters(ESlaveNumberOfRegisters numberOfRegisters) => Write("SlaveNumberOfRegisters", numberOfRegisters);

        public ChannelsIoutVout GetChannelsIoutVout() => new ChannelsIoutVout(Read("ChannelsIout", null, new float[4]), Read("ChannelsVout", null, new float[4]));

        public void SetInputSignalSignalGeneratorStairNumber(EChannel channel, int value) => Write("InputSignalSignalGeneratorStairNumber", value, channel);

        public int GetInputSignalSignalGeneratorStairNumber(EChannel channel) => Read<int>("InputSignalSignalGeneratorStairNumber", channel);

        public int GetBoardFirmwareBuildVersion() => Read<int>("BoardFirmwareBuildVersion");

        public string GetFirmwareSerialNumber() => Read<string>("FirmwareSerialNumber");

        public string GetGitHeadSha1() => Read<string>("GitHeadSha1");

        public string GetProductSerialNumber(EChannel channel) => Read<string>("ProductSerialNumber", channel);

        public float ReadDeviceTemperature(EChannel channel) => Read<float>("DeviceTemperature", channel);

        public int GetBoardFirmwareId() => Read<int>("BoardFirmwareId");

        public int GetBoardFirmwareBranch() => Read<int>("BoardFirmwareBranch");

        public char GetBoardFirmwareType() => Read<char>("BoardFirmwareType");

        public int GetBoardFirmwareMajorVersion() => Read<int>("BoardFirmwareMajorVersion");

        public int GetBoardFirmwareMinorVersion() => Read<int>("BoardFirmwareMinorVersion");

        public int GetBoardFirmwareRevisionVersion() => Read<int>("BoardFirmwareRevisionVersion");
    }
}
