// Stand-in for the ICC-4C PWM board SDK (ICC4cPwmSdk, not served by any registry): the controller
// interface of the board, with the members the ICC_4c_Pwm module calls and forwards (its
// Icc4CPwmInterceptorController), written from those callers. Partial, so other parts can add the
// members they call in their own file.
using System.Collections.Generic;
using ICC4cPwmSdk.Dtos;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;

namespace ICC4cPwmSdk.Device
{
    public partial interface IIcc4CPwmDeviceController : ISpecificKummenbergDeviceController, IElectronicController
    {
        List<EChannel> GetChannels(ProductProperties product);

        List<EConnectedDeviceType> GetProductType(EChannel channel);

        List<EConnectedDeviceType> GetConnectedDeviceTypes();

        byte[] GetDeviceEepromBytes(EChannel channel, int index, int length);

        void SetInputSignalStageSystem(EChannel channel, EInputSignalStageSystem system);

        EInputSignalStageSystem GetInputSignalStageSystem(EChannel channel);

        void SetInputSignalStaticInputCurrent(EChannel channel, float value);

        float GetInputSignalStaticInputCurrent(EChannel channel);

        float GetLensCompensationOutputCurrent(EChannel channel);

        float GetLensCompensationOutputDiopter(EChannel channel);

        void SetInputSignalVectorPatternRunning(EChannel[] channels, bool[] running);

        bool[] GetInputSignalVectorPatternRunning(EChannel[] channels);

        void SetInputSignalVectorPatternUnitType(EChannel channel, EICC4cPwmUnitType unitType);

        void SetInputSignalVectorPatternSamplingFrequency(EChannel channel, float samplingFrequency);

        void SetInputSignalVectorPatternValues(EChannel channel0, IList<float> values, int requiredStartIndex = 0, bool isSecondPart = false);

        void ReparseDeviceEeprom(EChannel channel);

        void LockDeviceEepromWriting(EChannel channel);

        void UnlockDeviceEepromWriting(EChannel channel);

        void SetDeviceEepromBytes(EChannel channel, int index, byte[] bytes);

        float GetDeviceTemperatureThreshold(EChannel channel);

        void SetDeviceTemperatureThreshold(EChannel channel, float temperatureThreshold);

        float GetBoardOutputTemperatureThreshold();

        void SetBoardOutputTemperatureThreshold(float temperatureThreshold);

        float ReadBoardOutputTemperature();

        float GetBoardPowerTemperatureThreshold();

        void SetBoardPowerTemperatureThreshold(float temperatureThreshold);

        float ReadBoardPowerTemperature();

        void SetInputSignalStaticInputFocalPower(EChannel channel, float value);

        float GetInputSignalStaticInputFocalPower(EChannel channel);

        void SetInputSignalSignalGeneratorRunning(EChannel channel, bool value);

        SignalGeneratorParametersDto GetSignalGeneratorParameters(EChannel channel);

        void SetInputSignalSignalGeneratorUnit(EChannel channel, EICC4cPwmUnitType unitType);

        void SetInputSignalSignalGeneratorAmplitude(EChannel channel, float value);

        void SetInputSignalSignalGeneratorFrequency(EChannel channel, float value);

        void SetInputSignalSignalGeneratorOffset(EChannel channel, float value);

        void SetInputSignalSignalGeneratorPhaseDelay(EChannel channel, float value);

        void SetInputSignalSignalGeneratorShape(EChannel channel, ESignalGeneratorShape value);

        void SetSignalGeneratorParameters(EChannel channel, SignalGeneratorParametersDto parameters);

        void SetInputConditioningOffsetAndScaleOffset(EChannel channel, float offset);

        void SetInputConditioningOffsetAndScaleScale(EChannel channel, float scale);

        float GetInputConditioningOffsetAndScaleOffset(EChannel channel);

        float GetInputConditioningOffsetAndScaleScale(EChannel channel);

        EIcc4cControlModeSystems GetControlModeStageSystem(EChannel channel);

        void SetControlModeStageSystem(EChannel channel, EIcc4cControlModeSystems system);

        InputOutputCurrentAndVoltageDto GetBoardInputOutputCurrentAndVoltage();

        float GetMinimumCurrent(EChannel channel);

        float GetMaximumCurrent(EChannel channel);

        CurrentLimitsDto GetMinimumAndMaximumCurrent(EChannel channel);

        void SetFrontEndVoltage(float frontEndVoltage);

        float GetFrontEndVoltage();

        EChannel GetEepromActiveChannel();

        void SetEepromActiveChannel(EChannel channel);

        int GetEepromVersion(EChannel channel);

        int GetEepromSubVersion(EChannel channel);

        int GetEepromPartConfiguration(EChannel channel);

        int GetPartConfigurationVersion(EChannel channel);

        int GetOqcResult(EChannel channel);

        uint GetProductionTimeStamp(EChannel channel);

        int GetDeviceEepromSize(EChannel channel);

        List<float> GetInputSignalVectorPatternValues(EChannel channel);

        EICC4cPwmUnitType GetInputSignalVectorPatternUnitType(EChannel channel);

        float GetInputSignalVectorPatternSamplingFrequency(EChannel channel);

        float GetInputSignalVectorPatternMinimumSamplingFrequency(EChannel channel);

        float GetInputSignalVectorPatternMaximumSamplingFrequency(EChannel channel);

        int GetInputSignalVectorPatternCycles(EChannel channel);

        void SetInputSignalVectorPatternCycles(EChannel channel, int cycles);

        EExternalTriggerType GetInputSignalVectorPatternExternalTrigger(EChannel channel);

        void SetInputSignalVectorPatternExternalTrigger(EChannel channel, EExternalTriggerType triggerType);

        bool GetExternalTriggerGpioEnabled(EChannel channel);

        void SetExternalTriggerGpioEnabled(EChannel channel, bool enabled);

        EICC4cPwmUnitType GetInputSignalSignalGeneratorUnit(EChannel channel);

        bool GetInputSignalSignalGeneratorRunning(EChannel channel);

        ESignalGeneratorShape GetInputSignalSignalGeneratorShape(EChannel channel);

        float GetInputSignalSignalGeneratorFrequency(EChannel channel);

        float GetInputSignalSignalGeneratorAmplitude(EChannel channel);

        float GetInputSignalSignalGeneratorOffset(EChannel channel);

        float GetInputSignalSignalGeneratorPhaseDelay(EChannel channel);

        int GetInputSignalSignalGeneratorCycles(EChannel channel);

        void SetInputSignalSignalGeneratorCycles(EChannel channel, int cycles);

        float GetInputSignalSignalGeneratorDutyCycles(EChannel channel);

        void SetInputSignalSignalGeneratorDutyCycles(EChannel channel, float dutyCycles);

        bool GetInputSignalSignalGeneratorExternalTrigger(EChannel channel);

        void SetInputSignalSignalGeneratorExternalTrigger(EChannel channel, bool trigger);

        void ResetFirmware();

        bool GetFrontEndPowerState();

        void SetFontEndPowerState(bool state);

        EPwmFrequency GetOutputStagePwmFrequency();

        void SetOutputStagePwmFrequency(EPwmFrequency frequency);

        bool GetOutputStageEnabled(EChannel channel);

        void SetOutputStageEnabled(EChannel channel, bool enabled);

        float GetAdcI(EChannel channel);

        float GetAdcV(EChannel channel);

        int GetDevPower(EChannel channel);

        void SetDevPower(EChannel channel, int power);

        List<EConnectedDeviceType> GetDeviceType(params EChannel[] channel);

        float GetUin();

        float GetIin();

        float GetUfe();

        float GetAnalogIn(EChannel channel);

        float GetResistance(EChannel channel);

        EAutoConfig GetAutoConfig();

        void SetAutoConfig(EAutoConfig autoConfig);

        List<byte> GetI2CList(EChannel channel);

        string GetBoardIpAddress();

        string GetBoardIpSubnetMask();

        string GetBoardIpDns();

        string GetBoardIpGateway();

        void SetBoardIpGateway(string value);

        EPwmFrequency GetBoardEepromPwmFrequency();

        int GetDeviceDetectChannelMask();

        long GetCalibrationTimeStamp();

        void SetFeVoltage(float value);

        int GetBoardEepromVersion();

        int GetBoardEepromSubVersion();

        int GetBoardPartConfiguration();

        int GetBoardPartConfigurationVersion();

        string GetBoardMacAddress();

        void SetBoardIpAddress(string value);

        void SetBoardIpSubnetMask(string value);

        void SetBoardIpDns(string value);

        string GetBoardIpV6Address();

        void SetBoardIpV6Address(string value);

        string GetBoardIpv6SubnetMask();

        string GetBoardIpv6Dns();

        string GetBoardIpv6Gateway();

        void SetBoardIpv6SubnetMask(string value);

        void SetBoardIpv6Dns(string value);

        void SetBoardIpv6Gateway(string value);

        int GetBoardTcpIpPort();

        void SetBoardTcpIpPort(int value);

        int GetBoardUdpPort();

        void SetBoardUdpPort(int value);

        bool IsDhcpEnabled();

        void SetDhcpEnabled(bool enabled);

        byte GetBoardI2CSlaveAddress();

        void SetI2CSlaveAddress(byte value);

        bool IsFeAutostartEnabled();

        void SetFeAutostart(bool enabled);

        float GetFeVoltage();

        void SetBoardEepromPwmFrequency(EPwmFrequency frequency);

        void SetDeviceDetectChannelMask(int value);

        int GetDevice3V3StateChannelMask();

        void SetDevice3V3StateChannelMask(int value);

        float GetMinLimitForScrollingFlag(EChannel channel);

        float GetMinLimitForRedFlag(EChannel channel);

        float GetMinLimitForYellowFlag(EChannel channel);

        float GetMaxLimitForYellowFlag(EChannel channel);

        float GetMaxLimitForRedFlag(EChannel channel);

        float GetMaxLimitForScrollingFlag(EChannel channel);

        float GetGuaranteedTemperatureMax(EChannel channel);

        float GetGuaranteedTemperatureMin(EChannel channel);

        void SetGuaranteedTemperatureMax(EChannel channel, float value);

        void SetGuaranteedTemperatureMin(EChannel channel, float value);

        int ReadNumberOfAvailableSnapshots();

        int ReadSnapshotManagerErrorValue();

        int ReadSnapshotManagerErrorSystemId();

        int ReadSnapshotManagerErrorRegisterId();

        int ReadStartupSnapshotNumber();

        void LoadSnapshot(int snapshotNumber);

        bool SaveSnapshot(int snapshotNumber);

        void SaveMemoryPersistence();

        void WriteStartupSnapshotNumber(int startupSnapshotNumber);

        float GetLoggerMinimumSamplingRate();

        float GetLoggerMaximumSamplingRate();

        float GetLoggerSamplingRate();

        void SetLoggerSamplingRate(float samplingRate);

        void SetLoggedRegisterAddress(int registerNumber, ushort registerAddress);

        int GetLoggedRegisterAddress(int registerNumber);

        void StartLogger();

        void StopLogger();

        float[] ReadLoggerRegisterLog(int registerNumber, int startIndex, int numberOfLoggedValues);

        void SetAnalogInputCurrentMin(EChannel channel, float value);

        void SetAnalogInputCurrentMax(EChannel channel, float value);

        float GetAnalogInputCurrentMax(EChannel channel);

        float GetAnalogInputCurrentMin(EChannel channel);

        void SetAnalogInputDiopterMin(EChannel channel, float value);

        void SetAnalogInputDiopterMax(EChannel channel, float value);

        float GetAnalogInputDiopterMax(EChannel channel);

        float GetAnalogInputDiopterMin(EChannel channel);

        void SetAnalogInputVoltagePoints(EChannel channel, float[] voltages);

        void SetAnalogInputValuePoints(EChannel channel, float[] focalPowers);

        void SetAnalogInputType(EChannel channel, EICC4cPwmUnitType type);

        void SetLinearOutputStageCurrentLimit(EChannel channel, float value);

        void SetLinearOutputStageAverageLimitPeriod(EChannel channel, float value);

        void SetLinearOutputStageAverageLimitSum(EChannel channel, float value);

        void SetLinearOutputStageCooldownPeriod(EChannel channel, float value);

        float GetLinearOutputStageCurrentLimit(EChannel channel);

        float GetLinearOutputStageAverageLimitPeriod(EChannel channel);

        float GetLinearOutputStageCooldownPeriod(EChannel channel);

        float GetLinearOutputStageAverageLimitSum(EChannel channel);

        void SetLinearOutputStageOutputDisabled(EChannel channel, bool value);

        bool GetLinearOutputStageOutputDisabled(EChannel channel);

        void SetAnalogInputExtrapolation(EChannel channel, EExtrapolationType extrapolation);

        int GetMcuLoad();

        void SafelyRemoveProduct(ProductProperties productProperties);

        void SetMinMaxCurrentOnChannel(EChannel channel, float minimumCurrent, float maximumCurrent);

        void SetGpioState(int value);

        int GetGpioState();

        void SetInputInterface(EInputInterFace value);

        EInputInterFace GetInputInterface();

        void SetDeviceDetectOverrideVirtualSwitches(bool channel0, bool channel1, bool channel2, bool channel3);

        bool[] GetDeviceDetectOverrideVirtualSwitches();

        bool IsEcc();

        ESlaveNumberOfRegisters GetSlaveNumberOfRegisters();

        void SetSlaveNumberOfRegisters(ESlaveNumberOfRegisters numberOfRegisters);

        ChannelsIoutVout GetChannelsIoutVout();

        void SetInputSignalSignalGeneratorStairNumber(EChannel channel, int value);

        int GetInputSignalSignalGeneratorStairNumber(EChannel channel);

        int GetBoardFirmwareBuildVersion();

        string GetFirmwareSerialNumber();

        string GetGitHeadSha1();

        string GetProductSerialNumber(EChannel channel);

        float ReadDeviceTemperature(EChannel channel);

        int GetBoardFirmwareId();

        int GetBoardFirmwareBranch();

        char GetBoardFirmwareType();

        int GetBoardFirmwareMajorVersion();

        int GetBoardFirmwareMinorVersion();

        int GetBoardFirmwareRevisionVersion();
    }
}
