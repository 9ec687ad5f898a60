using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using GeneralLensesModule.Dtos;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using ICC_4c_Pwm.Mvvm.ViewModels.Lenses;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Dtos;
using Unity;
using Xunit;

namespace BelnoVia.Tests.ICC4cPwm
{
    /// <summary>
    /// The input systems of the input-signal widget, each from its view executor down to the
    /// simulated board, and read back by the input-signal widget.
    /// </summary>
    public class InputSignalWidgetTests
    {
        private readonly Icc4CPwmModule _module = new Icc4CPwmModule();

        private static void WaitFor(Func<bool> condition) => Assert.True(SpinWait.SpinUntil(condition, 5000));

        /// <summary>
        /// The stage the input-signal widget reads back (its model's children come from the view
        /// models, which need WPF).
        /// </summary>
        private EInputSignalStageSystem ActiveInputSystem() => _module.Controller.GetInputSignalStageSystem(EChannel.Channel0);

        [Fact]
        public void TheNewlySelectedInputSystemTakesTheRealTimeInput()
        {
            var executor = _module.Executor<IInputSignalViewExecutor>();
            // SelectionChanged moves IsRealTime between these child models, so each must be in
            // place before switching.
            executor.Model.InputSystemStaticInput = _module.Executor<IInputSystemStaticInputViewExecutor>().Model;
            executor.Model.InputSystemStaticInput.InputSystemFocalPowerModel = _module.Executor<IInputSystemFocalPowerViewExecutor>().Model;
            executor.Model.InputSystemSignalGenerator = _module.Executor<IInputSystemSignalGeneratorViewExecutor>().Model;
            executor.Model.InputSystemAnalogInput = _module.Executor<IInputSystemAnalogInputViewExecutor>().Model;
            executor.Model.InputSystemArbitraryVector = _module.Executor<IInputSystemArbitraryVectorViewExecutor>().Model;
            // Real time is turned on before the switch so it has to be carried over to the newly
            // selected system.
            executor.ToggleRealTime(true);

            executor.SelectionChanged(ICC_4c_Pwm.Resources.Localization.InputSystemType_SignalGenerator);

            Assert.True(executor.Model.InputSystemSignalGenerator.IsRealTime);
            Assert.False(executor.Model.InputSystemStaticInput.IsRealTime);
        }

        [Fact]
        public void StaticInputCurrentIsWrittenInAmperesAndShownAsTheActiveSystem()
        {
            // Starting on ArbitraryVector means the wait below only succeeds once the static input
            // switches the stage.
            _module.Controller.SetInputSignalStageSystem(EChannel.Channel0, EInputSignalStageSystem.ArbitraryVector);
            var executor = _module.Executor<IInputSystemStaticInputViewExecutor>();

            executor.SelectionChanged(EICC4cPwmUnitType.Current);
            // 120 mA is written as 0.12 A.
            executor.ChangeValueInState(120f);
            executor.SetValuesToDevice();
            WaitFor(() => (EInputSignalStageSystem?) _module.Peek("InputSignalStageSystem", EChannel.Channel0) == EInputSignalStageSystem.StaticInput);

            Assert.Equal(0.12f, _module.Peek("InputSignalStaticInputCurrent", EChannel.Channel0));
            Assert.Equal(EInputSignalStageSystem.StaticInput, ActiveInputSystem());
        }

        [Fact]
        public void StaticInputShowsTheOutputCurrentInMilliamperes()
        {
            // 0.05 A shows as 50 mA; compared at 3 decimals to absorb float conversion.
            _module.Simulate("LensCompensationOutputCurrent", 0.05f, EChannel.Channel0);
            var executor = _module.Executor<IInputSystemStaticInputViewExecutor>();

            executor.ReadCurrentFromDevice().Wait();

            Assert.Equal(50f, executor.Model.StaticValue, 3);
        }

        [Fact]
        public void SignalGeneratorLimitsGoToTheBoardAsAmplitudeAndOffsetAndComeBack()
        {
            var executor = _module.Executor<IInputSystemSignalGeneratorViewExecutor>();
            executor.UnitChanged(EICC4cPwmUnitType.Current);
            executor.ChangeValueInState(EInputSignalSignalGeneratorParameters.LowerLimit, 50f);
            // Limits 50 and 150 mA become amplitude (150 − 50) / 2 = 50 mA = 0.05 A and offset
            // (150 + 50) / 2 = 100 mA = 0.1 A.
            executor.ChangeValueInState(EInputSignalSignalGeneratorParameters.UpperLimit, 150f);
            executor.ChangeValueInState(EInputSignalSignalGeneratorParameters.Frequency, 10f);

            executor.SetValuesToDevice().Wait();
            // The upper limit is cleared so that 150 after reading can only come from the board.
            executor.ChangeValueInState(EInputSignalSignalGeneratorParameters.UpperLimit, 0f);
            executor.ReadValuesFromDevice().Wait();

            Assert.Equal(0.05f, _module.Peek("InputSignalSignalGeneratorAmplitude", EChannel.Channel0));
            Assert.Equal(0.1f, _module.Peek("InputSignalSignalGeneratorOffset", EChannel.Channel0));
            Assert.Equal(150f, executor.Model.UpperLimit, 3);
            Assert.Equal(EInputSignalStageSystem.Generator, ActiveInputSystem());
        }

        [Fact]
        public void LinearAnalogTransitionWritesItsCurrentRangeAndShowsAnalogInput()
        {
            var executor = _module.Executor<IInputSystemAnalogTransitionCurrentViewExecutor>();
            executor.ChangeRangeMinInState(-50f);
            // -50 and 80 mA are written as -0.05 and 0.08 A against the voltage points 0 and 10 V.
            executor.ChangeRangeMaxInState(80f);

            executor.WriteValuesToDevice().Wait();

            Assert.Equal(new[] {-0.05f, 0.08f}, _module.Peek("AnalogInputValuePoints", EChannel.Channel0));
            Assert.Equal(new[] {0f, 10f}, _module.Peek("AnalogInputVoltagePoints", EChannel.Channel0));
            Assert.Equal(EInputSignalStageSystem.AnalogInput, ActiveInputSystem());
        }

        [Fact]
        public void ArbitraryVectorInProModeUploadsTheValuesAndStartsThem()
        {
            var executor = _module.Executor<IInputSystemArbitraryVectorViewExecutor>();
            executor.SetMinAndMaxCurrent(-200, 200);
            executor.UnitChanged(EICC4cPwmUnitType.Current);
            executor.Model.VectorValues = new List<float> {0.1f, -0.1f};
            // Pro mode uploads the vector values unchanged; IsRunning set makes SetToDevice start
            // the pattern too.
            executor.Model.IsRunning = true;

            executor.SetToDevice(true).Wait();

            Assert.Equal(new List<float> {0.1f, -0.1f}, _module.Controller.GetInputSignalVectorPatternValues(EChannel.Channel0));
            Assert.True(_module.Controller.GetInputSignalVectorPatternRunning(new[] {EChannel.Channel0}).Single());
            Assert.Equal(EInputSignalStageSystem.ArbitraryVector, ActiveInputSystem());
        }

        [Fact]
        public void FocalPowerReadsItsFlagLimitsAndTheLensDiopter()
        {
            _module.Simulate("MinLimitForScrollingFlag", -4f, EChannel.Channel0);
            _module.Simulate("MaxLimitForScrollingFlag", 4f, EChannel.Channel0);
            // Board registers map to differently named model properties: red flag max to
            // IMaxTLensDrift, yellow flag max to IMaxTSoftMin.
            _module.Simulate("MaxLimitForRedFlag", 3f, EChannel.Channel0);
            _module.Simulate("MaxLimitForYellowFlag", 2.5f, EChannel.Channel0);
            _module.Simulate("GuaranteedTemperatureMax", 60f, EChannel.Channel0);
            _module.Simulate("LensCompensationOutputDiopter", 1.5f, EChannel.Channel0);
            var executor = _module.Executor<IInputSystemFocalPowerViewExecutor>();

            executor.GetScrollingLimits().Wait();
            executor.GetValuesFromDevice().Wait();

            Assert.Equal(-4d, executor.Model.IMinTSoftMin);
            Assert.Equal(4d, executor.Model.IMaxTSoftMax);
            Assert.Equal(3d, executor.Model.IMaxTLensDrift);
            Assert.Equal(2.5d, executor.Model.IMaxTSoftMin);
            Assert.Equal(60f, executor.Model.TemperatureRangeMax);
            Assert.Equal(1.5f, executor.Model.SlideValue);
        }

        [Fact]
        public void FocalPowerGuaranteedTemperatureRangeIsBoundByTheLensEepromAndWritten()
        {
            var eeprom = new byte[40];
            // EEPROM version 6; bytes 18 and 19 are the signed temperature bounds, so -10 is
            // stored as its two's complement byte.
            eeprom[0] = 6;
            eeprom[1] = 1;
            eeprom[18] = unchecked((byte) -10);
            eeprom[19] = 70;
            _module.WriteEeprom(eeprom);
            var executor = _module.Executor<IInputSystemFocalPowerViewExecutor>();

            var limits = executor.GetMinimumAndMaximumGuaranteedTemperatureLimits();
            // Opens range editing; a successful SetToDevice must hide it again.
            executor.ShowRangeChange();
            executor.ChangeRangeMinInState(0f);
            executor.ChangeRangeMaxInState(50f);
            executor.SetToDevice();
            WaitFor(() => _module.Peek("GuaranteedTemperatureMin", EChannel.Channel0) != null);

            Assert.Equal((-10f, 70f), limits);
            Assert.Equal(50f, _module.Peek("GuaranteedTemperatureMax", EChannel.Channel0));
            Assert.Equal(0f, _module.Peek("GuaranteedTemperatureMin", EChannel.Channel0));
            Assert.False(executor.Model.IsRangeUpdateVisible);
        }

        [Fact]
        public void FocalPowerFollowsTheRedFlagsAndTheOutputCurrent()
        {
            // The red flag minimum maps to IMinTLensDrift; this model keeps the current in
            // amperes, unlike the static input.
            _module.Simulate("MinLimitForRedFlag", -2f, EChannel.Channel0);
            _module.Simulate("LensCompensationOutputCurrent", 0.1f, EChannel.Channel0);
            var executor = _module.Executor<IInputSystemFocalPowerViewExecutor>();

            executor.StartUpdatingModel();
            WaitFor(() => executor.Model.ActualCurrent > 0);
            executor.StopUpdatingModel();

            Assert.Equal(0.1f, executor.Model.ActualCurrent);
            Assert.Equal(-2d, executor.Model.IMinTLensDrift);
        }

        [Fact]
        public void MultiPointAnalogTransitionWritesItsPointsInAmperes()
        {
            var executor = _module.Executor<IInputSystemAnalogTransitionCurrentViewExecutor>();
            executor.IsAnalogTransitionChanged(true);
            executor.InsertRow(null);
            executor.InsertRow(null);
            executor.InsertRow(null);
            // Points are given out of voltage order (10, 0, 4); the board gets them sorted by
            // voltage with currents in A: -50, 20, 80 mA become -0.05, 0.02, 0.08.
            executor.UpdateStepPoints(new ObservableCollection<FocalAnalogDataRow>
                {new FocalAnalogDataRow(0, 80, 10), new FocalAnalogDataRow(1, -50, 0), new FocalAnalogDataRow(2, 20, 4)});
            executor.LinearExtrapolationChanged(true);

            executor.WriteValuesToDevice().Wait();

            Assert.Equal(new[] {0f, 4f, 10f}, _module.Peek("AnalogInputVoltagePoints", EChannel.Channel0));
            Assert.Equal(new[] {-0.05f, 0.02f, 0.08f}, _module.Peek("AnalogInputValuePoints", EChannel.Channel0));
            Assert.Equal(EExtrapolationType.Linear, _module.Peek("AnalogInputExtrapolation", EChannel.Channel0));
            Assert.Equal(EInputSignalStageSystem.AnalogInput, ActiveInputSystem());
        }

        [Fact]
        public void AnalogInputShowsItsVoltageInTheUnitOfTheControlMode()
        {
            _module.Simulate("AnalogIn", 4.2f, EChannel.Channel0);
            // With hOpticParameter as control mode the analog input is shown in diopters.
            _module.Controller.SetControlModeStageSystem(EChannel.Channel0, EIcc4cControlModeSystems.hOpticParameter);
            var executor = _module.Executor<IInputSystemAnalogInputViewExecutor>();

            executor.GetValuesFromDevice().Wait();

            Assert.Equal(4.2f, executor.Model.ReadingAnalogIn);
            Assert.Equal(EICC4cPwmUnitType.Diopter, executor.Model.SelectedUnitType);
        }

        [Fact]
        public void ArbitraryVectorInEasyModeRepeatsEachStepForItsMillisecondsAtOneKilohertz()
        {
            var executor = _module.Executor<IInputSystemArbitraryVectorViewExecutor>();
            executor.SetMinAndMaxCurrent(-200, 200);
            executor.UnitChanged(EICC4cPwmUnitType.Current);
            executor.InsertRow(null);
            executor.InsertRow(null);
            // Each row is current in mA and duration in ms: at 1 kHz, 150 mA for 20 ms and -100 mA
            // for 30 ms give 20 samples of 0.15 A then 30 of -0.1 A.
            executor.UpdateStepPoints(new ObservableCollection<FocalWaveformDataRow>
                {new FocalWaveformDataRow(0, 150, 20), new FocalWaveformDataRow(1, -100, 30)});
            executor.Model.IsRunning = true;

            executor.SetToDevice(false).Wait();

            var values = _module.Controller.GetInputSignalVectorPatternValues(EChannel.Channel0);
            Assert.Equal(Enumerable.Repeat(0.15f, 20).Concat(Enumerable.Repeat(-0.1f, 30)), values);
            Assert.Equal(1000f, _module.Peek("InputSignalVectorPatternSamplingFrequency", EChannel.Channel0));
            Assert.True(_module.Controller.GetInputSignalVectorPatternRunning(new[] {EChannel.Channel0}).Single());
        }

        [Fact]
        public void AnExportedVectorIsReadBackInACommaDecimalCulture()
        {
            var file = Path.GetTempFileName();
            _module.ChooseFile(file);
            var executor = _module.Executor<IInputSystemArbitraryVectorViewExecutor>();
            executor.Model.VectorValues = new List<float> {1.5f, -0.25f};
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes a comma as decimal separator; export and import in that culture must
            // still round-trip 1.5 and -0.25. The finally restores the culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                executor.ExportValues();
                executor.Model.VectorValues = new List<float>();
                executor.ImportValues();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                File.Delete(file);
            }

            Assert.Equal(new List<float> {1.5f, -0.25f}, executor.Model.VectorValues);
        }
    }
}
