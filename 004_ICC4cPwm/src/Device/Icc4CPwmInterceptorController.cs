/*
 * Wraps one ICC-4c PWM device controller behind IIcc4CPwmInterceptorController by passing every
 * call straight to it. The constructor builds an Icc4CPwmDeviceController from the electronics
 * type and connection flag, and every later member uses that one instance held in
 * _sourceController. Connection, property, error and mode members first cast the field to
 * IElectronicController, IDeviceController, ISpecificDeviceController or
 * ISpecificKummenbergDeviceController. Channel, EEPROM, signal, network, snapshot and logger
 * members call it directly. No member adds checks, caching, locking or exception handling, so
 * arguments, results and exceptions pass through unchanged, and any required call order comes from
 * the wrapped controller alone.
 */
using System.Collections.Generic;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Dtos;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device
{
    /// <summary>
    /// The class holds no state beyond the wrapped controller, so behaviour seen by callers of the
    /// interceptor interface is exactly that of Icc4CPwmDeviceController. This class is the single
    /// place where logic could be added around all of those calls.
    /// </summary>
    public  class Icc4CPwmInterceptorController : IIcc4CPwmInterceptorController
    {
        /// <summary>
        /// Assigned once, in the constructor, and read by every member below. It is not readonly,
        /// but no member here reassigns it. Each interceptor builds its own controller instance, so
        /// two interceptors never hold the same controller object through this field.
        /// </summary>
        private IIcc4CPwmDeviceController _sourceController;

        /// <summary>
        /// Both arguments go unchanged to the Icc4CPwmDeviceController constructor and are not
        /// stored here. ElectronicsType is therefore read back from the wrapped controller rather
        /// than from this parameter. An exception thrown while building the controller leaves this
        /// constructor, and no interceptor is created.
        /// </summary>
        public Icc4CPwmInterceptorController(ElectronicProperties electronicsType, bool isEthernetConnection)
        {
            _sourceController = new Icc4CPwmDeviceController(electronicsType, isEthernetConnection);
        }

        /// <summary>
        /// The cast selects IElectronicController's member for the read. C# checks such interface
        /// casts at runtime, so an object not implementing the interface would raise
        /// InvalidCastException on each access; the same holds for every cast below.
        /// </summary>
        public OptoProductModuleApi.Dtos.ElectronicProperties ElectronicsType =>
            ((IElectronicController) _sourceController).ElectronicsType;

        /// <summary>
        /// Read through on every access and never cached, so each read returns whatever array the
        /// wrapped controller gives at that moment. This wrapper makes no copy of it.
        /// </summary>
        public ProductProperties[] ProductTypesList =>
            ((ISpecificDeviceController) _sourceController).ProductTypesList;

        /// <summary>
        /// This overload takes a device port and goes through IDeviceController. The
        /// IIpAddressPortPair overload further down goes through ISpecificDeviceController. C#
        /// chooses between them at compile time from the argument's static type.
        /// </summary>
        public bool Connect(IDevicePort port)
        {
            // The boolean is the wrapped controller's own success result, returned unchanged, so a
            // false here means the same as a false from the source.
            return ((IDeviceController) _sourceController).Connect(port);
        }

        /// <summary>
        /// cleanUp is passed on as given, and its effect is decided entirely by the wrapped
        /// controller. CleanUpDevice below is a separate call through the same interface and is not
        /// triggered from here.
        /// </summary>
        public void Disconnect(bool cleanUp)
        {
            ((IDeviceController)_sourceController).Disconnect(cleanUp);
        }

        public bool IsConnected()
        {
           // Asked of the wrapped controller on every call. The interceptor keeps no connection
           // flag of its own that could disagree with the source.
           return ((IDeviceController)_sourceController).IsConnected();
        }

        /// <summary>
        /// Takes no port or address, so any endpoint reused for reconnection is held inside the
        /// wrapped controller, not in this class.
        /// </summary>
        public bool Reconnect()
        {
            return ((IDeviceController)_sourceController).Reconnect();
        }

        public IProperty[] GetElectronicProperties()
        {
            // The returned array reaches the caller exactly as the wrapped controller produced it.
            return ((ISpecificDeviceController)_sourceController).GetElectronicProperties();
        }

        /// <summary>
        /// product is forwarded as given, null included. Any validation of it happens in the
        /// wrapped controller.
        /// </summary>
        public IProperty[] GetProductProperties(ProductProperties product)
        {
            return ((ISpecificDeviceController)_sourceController).GetProductProperties(product);
        }

        /// <summary>
        /// Returns the wrapped controller's array unchanged. Nothing here filters errors from
        /// warnings, so callers inspect each IDeviceErrorState themselves.
        /// </summary>
        public IDeviceErrorState[] GetDeviceErrorsAndWarnings()
        {
            return ((ISpecificDeviceController)_sourceController).GetDeviceErrorsAndWarnings();
        }

        /// <summary>
        /// Returns nothing. A caller wanting to confirm that flags cleared has to call
        /// GetDeviceErrorsAndWarnings afterwards.
        /// </summary>
        public void ResetErrorFlags()
        {
            ((ISpecificDeviceController)_sourceController).ResetErrorFlags();
        }

        public void CleanUpDevice()
        {
            ((IDeviceController)_sourceController).CleanUpDevice();
        }

        /// <summary>
        /// Goes through ISpecificDeviceController. The result is visible only through later reads
        /// such as ProductTypesList, since this method returns nothing.
        /// </summary>
        public void AssignProducts()
        {
            ((ISpecificDeviceController) _sourceController).AssignProducts();
        }

        public bool Connect(IIpAddressPortPair ipPair)
        {
            // Same name as the port-based Connect but reached through a different interface. Both
            // return the wrapped controller's flag unchanged.
            return ((ISpecificDeviceController) _sourceController).Connect(ipPair);
        }

        public bool IsProductRefreshAllowed()
        {
            return ((ISpecificDeviceController)_sourceController).IsProductRefreshAllowed();
        }

        /// <summary>
        /// This member and the three after it cast to ISpecificKummenbergDeviceController, a
        /// different interface from the one the channel methods further down use. The cast is
        /// checked at runtime on each call.
        /// </summary>
        public bool GoToDfuMode()
        {
            return ((ISpecificKummenbergDeviceController) _sourceController).GoToDfuMode();
        }

        /// <summary>
        /// ChangeModeToPro and ChangeModeToSimple are independent calls. The interceptor records no
        /// current mode, so reading the mode back is up to the wrapped controller's own members.
        /// </summary>
        public bool ChangeModeToPro()
        {
            return ((ISpecificKummenbergDeviceController)_sourceController).ChangeModeToPro();
        }

        public bool ChangeModeToSimple()
        {
            return ((ISpecificKummenbergDeviceController)_sourceController).ChangeModeToSimple();
        }

        public string GetElectronicSerialNumber()
        {
            // Reached through the Kummenberg interface. GetFirmwareSerialNumber and
            // GetProductSerialNumber further down are separate members called on the field
            // directly.
            return ((ISpecificKummenbergDeviceController) _sourceController).GetElectronicSerialNumber();
        }

        public List<EChannel> GetChannels(ProductProperties product)
        {
            // From here on, members call _sourceController with no cast. They compile only because
            // they are reachable through its declared type IIcc4CPwmDeviceController.
            return _sourceController.GetChannels(product);
        }

        public List<EConnectedDeviceType> GetProductType(EChannel channel)
        {
            return _sourceController.GetProductType(channel);
        }

        public List<EConnectedDeviceType> GetConnectedDeviceTypes()
        {
            // The returned list is handed on by reference; no copy is made here.
            return _sourceController.GetConnectedDeviceTypes();
        }

        public byte[] GetDeviceEepromBytes(EChannel channel, int index, int length)
        {
            // index and length are forwarded with no range check in this class.
            return _sourceController.GetDeviceEepromBytes(channel, index, length);
        }

        public void SetInputSignalStageSystem(EChannel channel, EInputSignalStageSystem system)
        {
            // channel and system go through in that order. No check here that the channel is
            // connected or valid.
            _sourceController.SetInputSignalStageSystem(channel,system);
        }

        public EInputSignalStageSystem GetInputSignalStageSystem(EChannel channel)
        {
            return _sourceController.GetInputSignalStageSystem(channel);
        }

        public void SetInputSignalStaticInputCurrent(EChannel channel, float value)
        {
            // The float is forwarded unchanged, with no clamping to the limits GetMinimumCurrent
            // and GetMaximumCurrent report.
            _sourceController.SetInputSignalStaticInputCurrent(channel,value);
        }

        public float GetInputSignalStaticInputCurrent(EChannel channel)
        {
            return _sourceController.GetInputSignalStaticInputCurrent(channel);
        }

        public float GetLensCompensationOutputCurrent(EChannel channel)
        {
            return _sourceController.GetLensCompensationOutputCurrent(channel);
        }

        public float GetLensCompensationOutputDiopter(EChannel channel)
        {
            return _sourceController.GetLensCompensationOutputDiopter(channel);
        }

        public void SetInputSignalVectorPatternRunning(EChannel[] channels, bool[] running)
        {
            // channels and running are forwarded as two separate arrays. Nothing here checks that
            // either is non-null or that their lengths match.
            _sourceController.SetInputSignalVectorPatternRunning(channels,running);
        }

        public bool[] GetInputSignalVectorPatternRunning(EChannel[] channels)
        {
            // The result array comes straight from the wrapped controller, whatever its length.
            return _sourceController.GetInputSignalVectorPatternRunning(channels);
        }

        public void SetInputSignalVectorPatternUnitType(EChannel channel, EICC4cPwmUnitType unitType)
        {
            _sourceController.SetInputSignalVectorPatternUnitType(channel,unitType);
        }

        public void SetInputSignalVectorPatternSamplingFrequency(EChannel channel, float samplingFrequency)
        {
            _sourceController.SetInputSignalVectorPatternSamplingFrequency(channel,samplingFrequency);
        }

        /// <summary>
        /// The defaults 0 and false belong to this method's signature, and both are always
        /// forwarded explicitly. SetInputSignalVectorPatternValues(ch, values) therefore reaches
        /// the source as (ch, values, 0, false), and no default of the wrapped controller ever
        /// applies through this path.
        /// </summary>
        public void SetInputSignalVectorPatternValues(EChannel channel0, IList<float> values, int requiredStartIndex = 0,
            bool isSecondPart = false)
        {
            _sourceController.SetInputSignalVectorPatternValues(channel0,values,requiredStartIndex,isSecondPart);
        }

        public void ReparseDeviceEeprom(EChannel channel)
        {
            _sourceController.ReparseDeviceEeprom(channel);
        }

        /// <summary>
        /// Lock and unlock are separate forwarded calls, and no pairing is enforced here. The
        /// interceptor does not remember whether writing is currently locked.
        /// </summary>
        public void LockDeviceEepromWriting(EChannel channel)
        {
            _sourceController.LockDeviceEepromWriting(channel);
        }

        public void UnlockDeviceEepromWriting(EChannel channel)
        {
            _sourceController.UnlockDeviceEepromWriting(channel);
        }

        public void SetDeviceEepromBytes(EChannel channel, int index, byte[] bytes)
        {
            // bytes is passed as the same array reference, not copied. Neither index nor
            // bytes.Length is checked against GetDeviceEepromSize in this class.
            _sourceController.SetDeviceEepromBytes(channel,index,bytes);
        }

        public float GetDeviceTemperatureThreshold(EChannel channel)
        {
            return _sourceController.GetDeviceTemperatureThreshold(channel);
        }

        public void SetDeviceTemperatureThreshold(EChannel channel, float temperatureThreshold)
        {
            // Per-channel threshold, distinct from the board output and board power thresholds
            // below. Each has its own getter and setter, and none is derived from another here.
            _sourceController.SetDeviceTemperatureThreshold(channel,temperatureThreshold);
        }

        public float GetBoardOutputTemperatureThreshold()
        {
            return _sourceController.GetBoardOutputTemperatureThreshold();
        }

        public void SetBoardOutputTemperatureThreshold(float temperatureThreshold)
        {
            _sourceController.SetBoardOutputTemperatureThreshold(temperatureThreshold);
        }

        public float ReadBoardOutputTemperature()
        {
            // Read methods such as this one return the wrapped controller's value directly. The
            // threshold getters nearby are separate calls, so any comparison of reading against
            // threshold is left to the caller.
            return _sourceController.ReadBoardOutputTemperature();
        }

        public float GetBoardPowerTemperatureThreshold()
        {
            return _sourceController.GetBoardPowerTemperatureThreshold();
        }

        public void SetBoardPowerTemperatureThreshold(float temperatureThreshold)
        {
            _sourceController.SetBoardPowerTemperatureThreshold(temperatureThreshold);
        }

        public float ReadBoardPowerTemperature()
        {
            return _sourceController.ReadBoardPowerTemperature();
        }

        public void SetInputSignalStaticInputFocalPower(EChannel channel, float value)
        {
            _sourceController.SetInputSignalStaticInputFocalPower(channel,value);
        }

        public float GetInputSignalStaticInputFocalPower(EChannel channel)
        {
            return _sourceController.GetInputSignalStaticInputFocalPower(channel);
        }

        public void SetInputSignalSignalGeneratorRunning(EChannel channel, bool value)
        {
            _sourceController.SetInputSignalSignalGeneratorRunning(channel,value);
        }

        /// <summary>
        /// Returns the whole parameter group as one DTO. The individual getters further down each
        /// forward one field as a separate call.
        /// </summary>
        public SignalGeneratorParametersDto GetSignalGeneratorParameters(EChannel channel)
        {
            return _sourceController.GetSignalGeneratorParameters(channel);
        }

        public void SetInputSignalSignalGeneratorUnit(EChannel channel, EICC4cPwmUnitType unitType)
        {
            _sourceController.SetInputSignalSignalGeneratorUnit(channel,unitType);
        }

        public void SetInputSignalSignalGeneratorAmplitude(EChannel channel, float value)
        {
            _sourceController.SetInputSignalSignalGeneratorAmplitude(channel,value);
        }

        public void SetInputSignalSignalGeneratorFrequency(EChannel channel, float value)
        {
            _sourceController.SetInputSignalSignalGeneratorFrequency(channel,value);
        }

        public void SetInputSignalSignalGeneratorOffset(EChannel channel, float value)
        {
            _sourceController.SetInputSignalSignalGeneratorOffset(channel,value);
        }

        public void SetInputSignalSignalGeneratorPhaseDelay(EChannel channel, float value)
        {
            _sourceController.SetInputSignalSignalGeneratorPhaseDelay(channel,value);
        }

        public void SetInputSignalSignalGeneratorShape(EChannel channel, ESignalGeneratorShape value)
        {
            _sourceController.SetInputSignalSignalGeneratorShape(channel,value);
        }

        public void SetSignalGeneratorParameters(EChannel channel, SignalGeneratorParametersDto parameters)
        {
            // Takes the same DTO type that GetSignalGeneratorParameters returns, so a caller can
            // read the group, change it and write it back in one call. The DTO is forwarded by
            // reference.
            _sourceController.SetSignalGeneratorParameters(channel,parameters);
        }

        public void SetInputConditioningOffsetAndScaleOffset(EChannel channel, float offset)
        {
            // Offset and scale are set by separate calls, and each is forwarded on its own.
            // Nothing here applies them together or in a fixed order.
            _sourceController.SetInputConditioningOffsetAndScaleOffset(channel,offset);
        }

        public void SetInputConditioningOffsetAndScaleScale(EChannel channel, float scale)
        {
            _sourceController.SetInputConditioningOffsetAndScaleScale(channel,scale);
        }

        public float GetInputConditioningOffsetAndScaleOffset(EChannel channel)
        {
            return _sourceController.GetInputConditioningOffsetAndScaleOffset(channel);
        }

        public float GetInputConditioningOffsetAndScaleScale(EChannel channel)
        {
            return _sourceController.GetInputConditioningOffsetAndScaleScale(channel);
        }

        public EIcc4cControlModeSystems GetControlModeStageSystem(EChannel channel)
        {
            return _sourceController.GetControlModeStageSystem(channel);
        }

        public void SetControlModeStageSystem(EChannel channel, EIcc4cControlModeSystems system)
        {
            // The control mode is forwarded as an enum value with no check that it is defined for
            // the channel.
            _sourceController.SetControlModeStageSystem(channel,system);
        }

        public InputOutputCurrentAndVoltageDto GetBoardInputOutputCurrentAndVoltage()
        {
            // Board-level read with no channel argument. The returned DTO comes straight from the
            // wrapped controller.
            return _sourceController.GetBoardInputOutputCurrentAndVoltage();
        }

        public float GetMinimumCurrent(EChannel channel)
        {
            return _sourceController.GetMinimumCurrent(channel);
        }

        public float GetMaximumCurrent(EChannel channel)
        {
            return _sourceController.GetMaximumCurrent(channel);
        }

        public CurrentLimitsDto GetMinimumAndMaximumCurrent(EChannel channel)
        {
            // Returns both limits in one DTO, whereas GetMinimumCurrent and GetMaximumCurrent
            // above each make their own forwarded call.
            return _sourceController.GetMinimumAndMaximumCurrent(channel);
        }

        public void SetFrontEndVoltage(float frontEndVoltage)
        {
            // SetFrontEndVoltage and SetFeVoltage below are two separate members. This class
            // forwards each to its own source member and routes neither to the other.
            _sourceController.SetFrontEndVoltage(frontEndVoltage);
        }

        public float GetFrontEndVoltage()
        {
            return _sourceController.GetFrontEndVoltage();
        }

        public EChannel GetEepromActiveChannel()
        {
            return _sourceController.GetEepromActiveChannel();
        }

        /// <summary>
        /// The active channel is forwarded as given, and the interceptor keeps no copy.
        /// GetEepromActiveChannel always asks the wrapped controller.
        /// </summary>
        public void SetEepromActiveChannel(EChannel channel)
        {
            _sourceController.SetEepromActiveChannel(channel);
        }

        public int GetEepromVersion(EChannel channel)
        {
            return _sourceController.GetEepromVersion(channel);
        }

        public int GetEepromSubVersion(EChannel channel)
        {
            return _sourceController.GetEepromSubVersion(channel);
        }

        public int GetEepromPartConfiguration(EChannel channel)
        {
            return _sourceController.GetEepromPartConfiguration(channel);
        }

        public int GetPartConfigurationVersion(EChannel channel)
        {
            return _sourceController.GetPartConfigurationVersion(channel);
        }

        public int GetOqcResult(EChannel channel)
        {
            return _sourceController.GetOqcResult(channel);
        }

        public uint GetProductionTimeStamp(EChannel channel)
        {
            // Returned as uint unchanged. GetCalibrationTimeStamp further down returns long, so
            // the two timestamps do not share a type here.
            return _sourceController.GetProductionTimeStamp(channel);
        }

        public int GetDeviceEepromSize(EChannel channel)
        {
            return _sourceController.GetDeviceEepromSize(channel);
        }

        public List<float> GetInputSignalVectorPatternValues(EChannel channel)
        {
            // The list is handed back by reference from the wrapped controller, with no copy in
            // this class.
            return _sourceController.GetInputSignalVectorPatternValues(channel);
        }

        public EICC4cPwmUnitType GetInputSignalVectorPatternUnitType(EChannel channel)
        {
            return _sourceController.GetInputSignalVectorPatternUnitType(channel);
        }

        public float GetInputSignalVectorPatternSamplingFrequency(EChannel channel)
        {
            return _sourceController.GetInputSignalVectorPatternSamplingFrequency(channel);
        }

        public float GetInputSignalVectorPatternMinimumSamplingFrequency(EChannel channel)
        {
            // Neither sampling-frequency bound is applied by
            // SetInputSignalVectorPatternSamplingFrequency in this class. A caller wanting to stay
            // in range reads these two and checks the value itself.
            return _sourceController.GetInputSignalVectorPatternMinimumSamplingFrequency(channel);
        }

        public float GetInputSignalVectorPatternMaximumSamplingFrequency(EChannel channel)
        {
            return _sourceController.GetInputSignalVectorPatternMaximumSamplingFrequency(channel);
        }

        public int GetInputSignalVectorPatternCycles(EChannel channel)
        {
            return _sourceController.GetInputSignalVectorPatternCycles(channel);
        }

        public void SetInputSignalVectorPatternCycles(EChannel channel, int cycles)
        {
            // cycles is forwarded as any int, zero and negatives included, with no check here.
            _sourceController.SetInputSignalVectorPatternCycles(channel,cycles);
        }

        public EExternalTriggerType GetInputSignalVectorPatternExternalTrigger(EChannel channel)
        {
            return _sourceController.GetInputSignalVectorPatternExternalTrigger(channel);
        }

        public void SetInputSignalVectorPatternExternalTrigger(EChannel channel, EExternalTriggerType triggerType)
        {
            // The trigger type is set per channel. The GPIO enable for external triggers is a
            // separate setting handled by the two members below.
            _sourceController.SetInputSignalVectorPatternExternalTrigger(channel,triggerType);
        }

        public bool GetExternalTriggerGpioEnabled(EChannel channel)
        {
            return _sourceController.GetExternalTriggerGpioEnabled(channel);
        }

        public void SetExternalTriggerGpioEnabled(EChannel channel, bool enabled)
        {
            _sourceController.SetExternalTriggerGpioEnabled(channel,enabled);
        }

        public EICC4cPwmUnitType GetInputSignalSignalGeneratorUnit(EChannel channel)
        {
            return _sourceController.GetInputSignalSignalGeneratorUnit(channel);
        }

        public bool GetInputSignalSignalGeneratorRunning(EChannel channel)
        {
            return _sourceController.GetInputSignalSignalGeneratorRunning(channel);
        }

        public ESignalGeneratorShape GetInputSignalSignalGeneratorShape(EChannel channel)
        {
            return _sourceController.GetInputSignalSignalGeneratorShape(channel);
        }

        public float GetInputSignalSignalGeneratorFrequency(EChannel channel)
        {
            return _sourceController.GetInputSignalSignalGeneratorFrequency(channel);
        }

        public float GetInputSignalSignalGeneratorAmplitude(EChannel channel)
        {
            return _sourceController.GetInputSignalSignalGeneratorAmplitude(channel);
        }

        public float GetInputSignalSignalGeneratorOffset(EChannel channel)
        {
            return _sourceController.GetInputSignalSignalGeneratorOffset(channel);
        }

        public float GetInputSignalSignalGeneratorPhaseDelay(EChannel channel)
        {
            return _sourceController.GetInputSignalSignalGeneratorPhaseDelay(channel);
        }

        public int GetInputSignalSignalGeneratorCycles(EChannel channel)
        {
            return _sourceController.GetInputSignalSignalGeneratorCycles(channel);
        }

        public void SetInputSignalSignalGeneratorCycles(EChannel channel, int cycles)
        {
            // Like the vector-pattern cycles, this int goes through unchecked.
            _sourceController.SetInputSignalSignalGeneratorCycles(channel,cycles);
        }

        public float GetInputSignalSignalGeneratorDutyCycles(EChannel channel)
        {
            return _sourceController.GetInputSignalSignalGeneratorDutyCycles(channel);
        }

        public void SetInputSignalSignalGeneratorDutyCycles(EChannel channel, float dutyCycles)
        {
            // The duty-cycle float is forwarded without range checking in this class.
            _sourceController.SetInputSignalSignalGeneratorDutyCycles(channel,dutyCycles);
        }

        public bool GetInputSignalSignalGeneratorExternalTrigger(EChannel channel)
        {
            return _sourceController.GetInputSignalSignalGeneratorExternalTrigger(channel);
        }

        public void SetInputSignalSignalGeneratorExternalTrigger(EChannel channel, bool trigger)
        {
            _sourceController.SetInputSignalSignalGeneratorExternalTrigger(channel,trigger);
        }

        public void ResetFirmware()
        {
            // No result is returned and no state here is reset. Whether a connection survives the
            // firmware reset is up to the wrapped controller.
            _sourceController.ResetFirmware();
        }

        public bool GetFrontEndPowerState()
        {
            return _sourceController.GetFrontEndPowerState();
        }

        public void SetFontEndPowerState(bool state)
        {
            // Forwards to the source member of the same name. GetFrontEndPowerState above reads
            // the state back.
            _sourceController.SetFontEndPowerState(state);
        }

        public EPwmFrequency GetOutputStagePwmFrequency()
        {
            return _sourceController.GetOutputStagePwmFrequency();
        }

        public void SetOutputStagePwmFrequency(EPwmFrequency frequency)
        {
            // Sets the output stage frequency. GetBoardEepromPwmFrequency and
            // SetBoardEepromPwmFrequency are a separate pair, and this class does not sync the
            // two.
            _sourceController.SetOutputStagePwmFrequency(frequency);
        }

        public bool GetOutputStageEnabled(EChannel channel)
        {
            return _sourceController.GetOutputStageEnabled(channel);
        }

        public void SetOutputStageEnabled(EChannel channel, bool enabled)
        {
            _sourceController.SetOutputStageEnabled(channel,enabled);
        }

        public float GetAdcI(EChannel channel)
        {
            // GetAdcI and GetAdcV are separate per-channel reads, each forwarded once per call.
            return _sourceController.GetAdcI(channel);
        }

        public float GetAdcV(EChannel channel)
        {
            return _sourceController.GetAdcV(channel);
        }

        public int GetDevPower(EChannel channel)
        {
            return _sourceController.GetDevPower(channel);
        }

        public void SetDevPower(EChannel channel, int power)
        {
            // The power value is a plain int forwarded unchanged.
            _sourceController.SetDevPower(channel,power);
        }

        public List<EConnectedDeviceType> GetDeviceType(params EChannel[] channel)
        {
            // Because of params, a caller may write GetDeviceType(a, b) or GetDeviceType(). C#
            // builds the array at the call site, an empty one in the second case, and that array
            // is forwarded as a single argument. An explicit null is forwarded as null.
            return _sourceController.GetDeviceType(channel);
        }

        public float GetUin()
        {
            // GetUin, GetIin and GetUfe take no channel and are independent board-level reads.
            return _sourceController.GetUin();
        }

        public float GetIin()
        {
            return _sourceController.GetIin();
        }

        public float GetUfe()
        {
            return _sourceController.GetUfe();
        }

        public float GetAnalogIn(EChannel channel)
        {
            return _sourceController.GetAnalogIn(channel);
        }

        public float GetResistance(EChannel channel)
        {
            return _sourceController.GetResistance(channel);
        }

        public EAutoConfig GetAutoConfig()
        {
            return _sourceController.GetAutoConfig();
        }

        public void SetAutoConfig(EAutoConfig autoConfig)
        {
            // The enum value is forwarded as given; GetAutoConfig asks the wrapped controller
            // again rather than returning this value.
            _sourceController.SetAutoConfig(autoConfig);
        }

        public List<byte> GetI2CList(EChannel channel)
        {
            // Returns the wrapped controller's byte list by reference.
            return _sourceController.GetI2CList(channel);
        }

        public string GetBoardIpAddress()
        {
            // Network settings are strings passed and returned unchanged, with no address format
            // check in this class.
            return _sourceController.GetBoardIpAddress();
        }

        public string GetBoardIpSubnetMask()
        {
            return _sourceController.GetBoardIpSubnetMask();
        }

        public string GetBoardIpDns()
        {
            return _sourceController.GetBoardIpDns();
        }

        public string GetBoardIpGateway()
        {
            return _sourceController.GetBoardIpGateway();
        }

        public void SetBoardIpGateway(string value)
        {
            // IPv4 and IPv6 settings each have their own setters. Changing one here never touches
            // the other.
            _sourceController.SetBoardIpGateway(value);
        }

        public EPwmFrequency GetBoardEepromPwmFrequency()
        {
            return _sourceController.GetBoardEepromPwmFrequency();
        }

        public int GetDeviceDetectChannelMask()
        {
            // The mask is a plain int, and no bit or range check is made here.
            // SetDeviceDetectChannelMask further down forwards the int the same way.
            return _sourceController.GetDeviceDetectChannelMask();
        }

        public long GetCalibrationTimeStamp()
        {
            return _sourceController.GetCalibrationTimeStamp();
        }

        /// <summary>
        /// Separate from SetFrontEndVoltage above, even though GetFeVoltage further down is its
        /// getter by name. Each call reaches its own source member.
        /// </summary>
        public void SetFeVoltage(float value)
        {
            _sourceController.SetFeVoltage(value);
        }

        public int GetBoardEepromVersion()
        {
            // Board EEPROM version and sub-version are separate reads, not combined into one value
            // here.
            return _sourceController.GetBoardEepromVersion();
        }

        public int GetBoardEepromSubVersion()
        {
            return _sourceController.GetBoardEepromSubVersion();
        }

        public int GetBoardPartConfiguration()
        {
            return _sourceController.GetBoardPartConfiguration();
        }

        public int GetBoardPartConfigurationVersion()
        {
            return _sourceController.GetBoardPartConfigurationVersion();
        }

        public string GetBoardMacAddress()
        {
            return _sourceController.GetBoardMacAddress();
        }

        public void SetBoardIpAddress(string value)
        {
            _sourceController.SetBoardIpAddress(value);
        }

        public void SetBoardIpSubnetMask(string value)
        {
            _sourceController.SetBoardIpSubnetMask(value);
        }

        public void SetBoardIpDns(string value)
        {
            _sourceController.SetBoardIpDns(value);
        }

        public string GetBoardIpV6Address()
        {
            return _sourceController.GetBoardIpV6Address();
        }

        public void SetBoardIpV6Address(string value)
        {
            _sourceController.SetBoardIpV6Address(value);
        }

        public string GetBoardIpv6SubnetMask()
        {
            return _sourceController.GetBoardIpv6SubnetMask();
        }

        public string GetBoardIpv6Dns()
        {
            return _sourceController.GetBoardIpv6Dns();
        }

        public string GetBoardIpv6Gateway()
        {
            return _sourceController.GetBoardIpv6Gateway();
        }

        public void SetBoardIpv6SubnetMask(string value)
        {
            _sourceController.SetBoardIpv6SubnetMask(value);
        }

        public void SetBoardIpv6Dns(string value)
        {
            _sourceController.SetBoardIpv6Dns(value);
        }

        public void SetBoardIpv6Gateway(string value)
        {
            _sourceController.SetBoardIpv6Gateway(value);
        }

        public int GetBoardTcpIpPort()
        {
            // Ports are ints forwarded without range checks, so values outside 0 to 65535 reach
            // the wrapped controller as given.
            return _sourceController.GetBoardTcpIpPort();
        }

        public void SetBoardTcpIpPort(int value)
        {
            _sourceController.SetBoardTcpIpPort(value);
        }

        public int GetBoardUdpPort()
        {
            return _sourceController.GetBoardUdpPort();
        }

        public void SetBoardUdpPort(int value)
        {
            _sourceController.SetBoardUdpPort(value);
        }

        public bool IsDhcpEnabled()
        {
            return _sourceController.IsDhcpEnabled();
        }

        public void SetDhcpEnabled(bool enabled)
        {
            // DHCP state is only forwarded. Nothing here clears or keeps the static address
            // settings when it changes.
            _sourceController.SetDhcpEnabled(enabled);
        }

        public byte GetBoardI2CSlaveAddress()
        {
            return _sourceController.GetBoardI2CSlaveAddress();
        }

        public void SetI2CSlaveAddress(byte value)
        {
            // Takes a byte, so the C# type already limits the address to 0 to 255. Nothing
            // narrower is enforced here.
            _sourceController.SetI2CSlaveAddress(value);
        }

        public bool IsFeAutostartEnabled()
        {
            return _sourceController.IsFeAutostartEnabled();
        }

        public void SetFeAutostart(bool enabled)
        {
            _sourceController.SetFeAutostart(enabled);
        }

        public float GetFeVoltage()
        {
            return _sourceController.GetFeVoltage();
        }

        public void SetBoardEepromPwmFrequency(EPwmFrequency frequency)
        {
            _sourceController.SetBoardEepromPwmFrequency(frequency);
        }

        public void SetDeviceDetectChannelMask(int value)
        {
            // Forwards the int unchanged, with no check on which bits are set.
            _sourceController.SetDeviceDetectChannelMask(value);
        }

        public int GetDevice3V3StateChannelMask()
        {
            return _sourceController.GetDevice3V3StateChannelMask();
        }

        public void SetDevice3V3StateChannelMask(int value)
        {
            // Same handling as the detect mask: a plain int with no bit check.
            _sourceController.SetDevice3V3StateChannelMask(value);
        }

        public float GetMinLimitForScrollingFlag(EChannel channel)
        {
            // The six flag-limit getters are separate reads. Nothing here checks that the min
            // limits sit below the max limits.
            return _sourceController.GetMinLimitForScrollingFlag(channel);
        }

        public float GetMinLimitForRedFlag(EChannel channel)
        {
            return _sourceController.GetMinLimitForRedFlag(channel);
        }

        public float GetMinLimitForYellowFlag(EChannel channel)
        {
            return _sourceController.GetMinLimitForYellowFlag(channel);
        }

        public float GetMaxLimitForYellowFlag(EChannel channel)
        {
            return _sourceController.GetMaxLimitForYellowFlag(channel);
        }

        public float GetMaxLimitForRedFlag(EChannel channel)
        {
            return _sourceController.GetMaxLimitForRedFlag(channel);
        }

        public float GetMaxLimitForScrollingFlag(EChannel channel)
        {
            return _sourceController.GetMaxLimitForScrollingFlag(channel);
        }

        public float GetGuaranteedTemperatureMax(EChannel channel)
        {
            return _sourceController.GetGuaranteedTemperatureMax(channel);
        }

        public float GetGuaranteedTemperatureMin(EChannel channel)
        {
            return _sourceController.GetGuaranteedTemperatureMin(channel);
        }

        public void SetGuaranteedTemperatureMax(EChannel channel, float value)
        {
            // Min and max are set by separate calls, and this class never checks that min stays
            // below max.
            _sourceController.SetGuaranteedTemperatureMax(channel,value);
        }

        public void SetGuaranteedTemperatureMin(EChannel channel, float value)
        {
            _sourceController.SetGuaranteedTemperatureMin(channel,value);
        }

        public int ReadNumberOfAvailableSnapshots()
        {
            // Snapshot numbers passed to LoadSnapshot, SaveSnapshot and WriteStartupSnapshotNumber
            // are not checked here against this count.
            return _sourceController.ReadNumberOfAvailableSnapshots();
        }

        public int ReadSnapshotManagerErrorValue()
        {
            return _sourceController.ReadSnapshotManagerErrorValue();
        }

        public int ReadSnapshotManagerErrorSystemId()
        {
            return _sourceController.ReadSnapshotManagerErrorSystemId();
        }

        public int ReadSnapshotManagerErrorRegisterId()
        {
            return _sourceController.ReadSnapshotManagerErrorRegisterId();
        }

        public int ReadStartupSnapshotNumber()
        {
            return _sourceController.ReadStartupSnapshotNumber();
        }

        public void LoadSnapshot(int snapshotNumber)
        {
            // Returns nothing, unlike SaveSnapshot below, which returns the wrapped controller's
            // boolean result.
            _sourceController.LoadSnapshot(snapshotNumber);
        }

        public bool SaveSnapshot(int snapshotNumber)
        {
            return _sourceController.SaveSnapshot(snapshotNumber);
        }

        public void SaveMemoryPersistence()
        {
            // Takes no argument, and the interceptor saves nothing itself; all persistence happens
            // in the wrapped controller.
            _sourceController.SaveMemoryPersistence();
        }

        public void WriteStartupSnapshotNumber(int startupSnapshotNumber)
        {
            _sourceController.WriteStartupSnapshotNumber(startupSnapshotNumber);
        }

        public float GetLoggerMinimumSamplingRate()
        {
            return _sourceController.GetLoggerMinimumSamplingRate();
        }

        public float GetLoggerMaximumSamplingRate()
        {
            return _sourceController.GetLoggerMaximumSamplingRate();
        }

        public float GetLoggerSamplingRate()
        {
            return _sourceController.GetLoggerSamplingRate();
        }

        public void SetLoggerSamplingRate(float samplingRate)
        {
            // The sampling rate is not clamped here to the minimum and maximum rates read above.
            _sourceController.SetLoggerSamplingRate(samplingRate);
        }

        public void SetLoggedRegisterAddress(int registerNumber, ushort registerAddress)
        {
            // The address is set as ushort but read back as int. Every ushort value fits in int,
            // so an address such as 65535 can come back unchanged.
            _sourceController.SetLoggedRegisterAddress(registerNumber,registerAddress);
        }

        public int GetLoggedRegisterAddress(int registerNumber)
        {
            return _sourceController.GetLoggedRegisterAddress(registerNumber);
        }

        public void StartLogger()
        {
            // Start and stop are plain forwards. The interceptor tracks no running state, so
            // calling either twice reaches the wrapped controller twice.
            _sourceController.StartLogger();
        }

        public void StopLogger()
        {
            _sourceController.StopLogger();
        }

        public float[] ReadLoggerRegisterLog(int registerNumber, int startIndex, int numberOfLoggedValues)
        {
            // Arguments keep their order. Neither startIndex nor numberOfLoggedValues is checked
            // here, and the returned array comes straight from the source.
            return _sourceController.ReadLoggerRegisterLog(registerNumber,startIndex,numberOfLoggedValues);
        }

        public void SetAnalogInputCurrentMin(EChannel channel, float value)
        {
            // Current and diopter bounds for the analog input each have their own setter and
            // getter, and no pair is checked for order here.
            _sourceController.SetAnalogInputCurrentMin(channel,value);
        }

        public void SetAnalogInputCurrentMax(EChannel channel, float value)
        {
            _sourceController.SetAnalogInputCurrentMax(channel,value);
        }

        public float GetAnalogInputCurrentMax(EChannel channel)
        {
            return _sourceController.GetAnalogInputCurrentMax(channel);
        }

        public float GetAnalogInputCurrentMin(EChannel channel)
        {
            return _sourceController.GetAnalogInputCurrentMin(channel);
        }

        public void SetAnalogInputDiopterMin(EChannel channel, float value)
        {
            _sourceController.SetAnalogInputDiopterMin(channel,value);
        }

        public void SetAnalogInputDiopterMax(EChannel channel, float value)
        {
            _sourceController.SetAnalogInputDiopterMax(channel,value);
        }

        public float GetAnalogInputDiopterMax(EChannel channel)
        {
            return _sourceController.GetAnalogInputDiopterMax(channel);
        }

        public float GetAnalogInputDiopterMin(EChannel channel)
        {
            return _sourceController.GetAnalogInputDiopterMin(channel);
        }

        public void SetAnalogInputVoltagePoints(EChannel channel, float[] voltages)
        {
            // Voltage points and value points arrive in separate calls. No check here that the two
            // arrays have equal length or are non-null.
            _sourceController.SetAnalogInputVoltagePoints(channel,voltages);
        }

        public void SetAnalogInputValuePoints(EChannel channel, float[] focalPowers)
        {
            _sourceController.SetAnalogInputValuePoints(channel,focalPowers);
        }

        public void SetAnalogInputType(EChannel channel, EICC4cPwmUnitType type)
        {
            _sourceController.SetAnalogInputType(channel,type);
        }

        public void SetLinearOutputStageCurrentLimit(EChannel channel, float value)
        {
            // The four linear output stage limits are forwarded one float at a time, with no
            // relation between them enforced in this class.
            _sourceController.SetLinearOutputStageCurrentLimit(channel,value);
        }

        public void SetLinearOutputStageAverageLimitPeriod(EChannel channel, float value)
        {
            _sourceController.SetLinearOutputStageAverageLimitPeriod(channel,value);
        }

        public void SetLinearOutputStageAverageLimitSum(EChannel channel, float value)
        {
            _sourceController.SetLinearOutputStageAverageLimitSum(channel,value);
        }

        public void SetLinearOutputStageCooldownPeriod(EChannel channel, float value)
        {
            _sourceController.SetLinearOutputStageCooldownPeriod(channel,value);
        }

        public float GetLinearOutputStageCurrentLimit(EChannel channel)
        {
            return _sourceController.GetLinearOutputStageCurrentLimit(channel);
        }

        public float GetLinearOutputStageAverageLimitPeriod(EChannel channel)
        {
            return _sourceController.GetLinearOutputStageAverageLimitPeriod(channel);
        }

        public float GetLinearOutputStageCooldownPeriod(EChannel channel)
        {
            return _sourceController.GetLinearOutputStageCooldownPeriod(channel);
        }

        public float GetLinearOutputStageAverageLimitSum(EChannel channel)
        {
            return _sourceController.GetLinearOutputStageAverageLimitSum(channel);
        }

        public void SetLinearOutputStageOutputDisabled(EChannel channel, bool value)
        {
            // Setting the flag here does not change any other output-stage setting in the
            // interceptor; SetOutputStageEnabled above is a separate member.
            _sourceController.SetLinearOutputStageOutputDisabled(channel,value);
        }

        public bool GetLinearOutputStageOutputDisabled(EChannel channel)
        {
            return _sourceController.GetLinearOutputStageOutputDisabled(channel);
        }

        public void SetAnalogInputExtrapolation(EChannel channel, EExtrapolationType extrapolation)
        {
            // The extrapolation enum is forwarded as given for the channel.
            _sourceController.SetAnalogInputExtrapolation(channel,extrapolation);
        }

        public int GetMcuLoad()
        {
            return _sourceController.GetMcuLoad();
        }

        public void SafelyRemoveProduct(ProductProperties productProperties)
        {
            // productProperties is forwarded as given. ProductTypesList reflects any change only
            // through the wrapped controller.
            _sourceController.SafelyRemoveProduct(productProperties);
        }

        public void SetMinMaxCurrentOnChannel(EChannel channel, float minimumCurrent, float maximumCurrent)
        {
            // Both currents go in one call, in the order minimum then maximum, and nothing here
            // checks that minimum does not exceed maximum.
            _sourceController.SetMinMaxCurrentOnChannel(channel,minimumCurrent,maximumCurrent);
        }

        public void SetGpioState(int value)
        {
            // GPIO state is a plain int forwarded unchanged, and GetGpioState reads it back from
            // the source.
            _sourceController.SetGpioState(value);
        }

        public int GetGpioState()
        {
            return _sourceController.GetGpioState();
        }

        public void SetInputInterface(EInputInterFace value)
        {
            _sourceController.SetInputInterface(value);
        }

        public EInputInterFace GetInputInterface()
        {
            return _sourceController.GetInputInterface();
        }

        public void SetDeviceDetectOverrideVirtualSwitches(bool channel0, bool channel1, bool channel2, bool channel3)
        {
            // The four flags go through in the order channel0 to channel3. The getter returns the
            // wrapped controller's bool array, whose length is not checked here.
            _sourceController.SetDeviceDetectOverrideVirtualSwitches(channel0,channel1,channel2,channel3);
        }

        public bool[] GetDeviceDetectOverrideVirtualSwitches()
        {
            return _sourceController.GetDeviceDetectOverrideVirtualSwitches();
        }

        public bool IsEcc()
        {
            // Forwarded unchanged; the interceptor derives nothing from the result.
            return _sourceController.IsEcc();
        }

        public ESlaveNumberOfRegisters GetSlaveNumberOfRegisters()
        {
            return _sourceController.GetSlaveNumberOfRegisters();
        }

        public void SetSlaveNumberOfRegisters(ESlaveNumberOfRegisters numberOfRegisters)
        {
            // The enum value is forwarded without checking that it is defined.
            _sourceController.SetSlaveNumberOfRegisters(numberOfRegisters);
        }

        public ChannelsIoutVout GetChannelsIoutVout()
        {
            // Returns the source's ChannelsIoutVout object as is.
            return _sourceController.GetChannelsIoutVout();
        }

        public void SetInputSignalSignalGeneratorStairNumber(EChannel channel, int value)
        {
            // The stair number is an int forwarded with no range check.
            _sourceController.SetInputSignalSignalGeneratorStairNumber(channel,value);
        }

        public int GetInputSignalSignalGeneratorStairNumber(EChannel channel)
        {
            return _sourceController.GetInputSignalSignalGeneratorStairNumber(channel);
        }

        public int GetBoardFirmwareBuildVersion()
        {
            // Version fields are read one at a time. Nothing here formats them, so a caller
            // building a version string calls each getter and combines the results.
            return _sourceController.GetBoardFirmwareBuildVersion();
        }

        public string GetFirmwareSerialNumber()
        {
            return _sourceController.GetFirmwareSerialNumber();
        }

        public string GetGitHeadSha1()
        {
            return _sourceController.GetGitHeadSha1();
        }

        public string GetProductSerialNumber(EChannel channel)
        {
            // A per-channel serial, separate from the board-level GetFirmwareSerialNumber and
            // GetElectronicSerialNumber.
            return _sourceController.GetProductSerialNumber(channel);
        }

        public float ReadDeviceTemperature(EChannel channel)
        {
            // Reads the channel's device temperature. The board temperatures come from
            // ReadBoardOutputTemperature and ReadBoardPowerTemperature instead.
            return _sourceController.ReadDeviceTemperature(channel);
        }

        public int GetBoardFirmwareId()
        {
            return _sourceController.GetBoardFirmwareId();
        }

        public int GetBoardFirmwareBranch()
        {
            return _sourceController.GetBoardFirmwareBranch();
        }

        public char GetBoardFirmwareType()
        {
            // The firmware type comes back as a char, while the version parts around it are ints.
            return _sourceController.GetBoardFirmwareType();
        }

        public int GetBoardFirmwareMajorVersion()
        {
            return _sourceController.GetBoardFirmwareMajorVersion();
        }

        public int GetBoardFirmwareMinorVersion()
        {
            return _sourceController.GetBoardFirmwareMinorVersion();
        }

        public int GetBoardFirmwareRevisionVersion()
        {
            return _sourceController.GetBoardFirmwareRevisionVersion();
        }
     
    }
}
