using System.Linq;
using System.Threading;
using GeneralModuleUi.Device;
using ICC_4c_Pwm.Mvvm.ViewExecutors;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using ICC_4c_Pwm.Mvvm.ViewModels;
using ICC_4c_Pwm.Mvvm.ViewModels.Lenses;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Dtos;
using OptoProductModuleApi.Dtos;
using Unity;
using Xunit;

namespace BelnoVia.Tests.ICC4cPwm
{
    /// <summary>
    /// The board's own widgets, each from its view executor down to the simulated board.
    /// </summary>
    public class BoardWidgetTests
    {
        /// <summary>
        /// xUnit creates a new class instance per test, so every test starts with its own simulated
        /// board.
        /// </summary>
        private readonly Icc4CPwmModule _module = new Icc4CPwmModule();

        /// <summary>
        /// Polls for up to 5 s for background work and fails the test instead of hanging.
        /// </summary>
        private static void WaitFor(System.Func<bool> condition) => Assert.True(SpinWait.SpinUntil(condition, 5000));

        [Fact]
        public void BoardEepromReadsTheBoardAndWritesOnlyTheChangedParameter()
        {
            _module.Simulate("BoardEepromVersion", 0x12);
            _module.Simulate("BoardI2CSlaveAddress", (byte) 0x20);
            _module.Simulate("SlaveNumberOfRegisters", ESlaveNumberOfRegisters.Sixteen);
            var executor = _module.Executor<IBoardEepromViewExecutor>();
            string notification = null;
            executor.ShowNotificationEvent += (text, type, time) => notification = text;

            executor.GetValuesFromDevice().Wait();
            var address = executor.Model.EepromPairs.Single(pair => pair.Key == Localization.BoardEeprom_I2CSlaveAddress);
            // "0x0A" is parsed as hex, giving 10; setting it back to 0x00 leaves this as the only
            // changed parameter.
            address.SetValue("0x0A");
            Assert.Equal((byte) 10, address.Value);
            address.SetValue("0x00");
            // Only the changed pair is written: InputInterface stays unwritten and the
            // notification reports 1 update.
            executor.SetNewValues(executor.Model.EepromPairs).Wait();

            Assert.Equal(9, executor.Model.EepromPairs.Count);
            Assert.Equal((byte) 0, _module.Peek("BoardI2CSlaveAddress"));
            Assert.Null(_module.Peek("InputInterface"));
            Assert.Equal(string.Format(Localization.BoardEeprom_ValuesUpdated, 1), notification);
        }

        [Fact]
        public void BoardStatusSetsTheFrontEndVoltageAndTheDeviceDetectOverrides()
        {
            var executor = _module.Executor<IBoardStatusViewExecutor>();

            executor.SetFrontEndVoltageInDevice(12f, true).Wait();
            executor.SetDeviceDetectOverride(true, false, true, false);
            executor.ReadNotPeriodicValues().Wait();

            Assert.Equal(12f, _module.Peek("FrontEndVoltage"));
            Assert.Equal(new[] {true, false, true, false}, _module.Peek("DeviceDetectOverrideVirtualSwitches"));
            Assert.Equal(12f, executor.Model.FrontEndVoltage);
        }

        [Fact]
        public void BoardStatusDoesNotSendAFrontEndVoltageOutsideItsRange()
        {
            var viewModel = _module.Container.Resolve<BoardStatusViewModel>();
            viewModel.RegisterWidgetId(_module.Executor<IBoardStatusViewExecutor>().WidgetId);

            // 20 is outside the front-end voltage range, so the command must not send it.
            viewModel.FrontEndVoltageText = "20";
            viewModel.SetValuesInDeviceCommand.Execute(null);
            // The override switches being written shows the command ran; the 300 ms sleep gives
            // any voltage write time to arrive before asserting none did.
            WaitFor(() => _module.Peek("DeviceDetectOverrideVirtualSwitches") != null);
            Thread.Sleep(300);

            Assert.Null(_module.Peek("FrontEndVoltage"));
        }

        [Fact]
        public void TemperatureSensorsReadAndSetTheirThresholds()
        {
            _module.Simulate("BoardPowerTemperatureThreshold", 70f);
            var power = _module.Executor<IBoardPowerTemperatureSensorViewExecutor>();
            var device = _module.Executor<IDeviceTemperatureSensorViewExecutor>();

            power.GetTemperatureThreshold();
            device.SetTemperatureThreshold(55);

            Assert.Equal(70, power.Model.TemperatureThreshold);
            // The device sensor writes its threshold to channel 0 as a float.
            Assert.Equal(55f, _module.Peek("DeviceTemperatureThreshold", EChannel.Channel0));
        }

        [Fact]
        public void TemperaturesOfTheBoardAndTheLensAreMonitored()
        {
            _module.Simulate("BoardOutputTemperature", 41.23456f);
            _module.Simulate("DeviceTemperature", 30f, EChannel.Channel0);
            var output = _module.Executor<IBoardOutputTemperatureSensorViewExecutor>();
            var device = _module.Executor<IDeviceTemperatureSensorViewExecutor>();

            output.StartUpdatingModel();
            device.StartUpdatingModel();
            WaitFor(() => output.Model.Temperature > 0 && device.Model.Temperature > 0);
            output.StopUpdatingModel();
            device.StopUpdatingModel();

            // 41.23456 compared at 3 decimals, so it must show as 41.235.
            Assert.Equal(41.235, output.Model.Temperature, 3);
            Assert.Equal(30, device.Model.Temperature);
        }

        [Fact]
        public void ControlModeIsWrittenAndReadBack()
        {
            var executor = _module.Executor<IControlModeViewExecutor>();

            executor.ChangeControlModeRegister(EIcc4cControlModeSystems.hOpticParameter).Wait();
            // Selecting another mode after the write means the read-back alone must restore
            // hOpticParameter.
            executor.SelectedModeChanged(EIcc4cControlModeSystems.Correction);
            executor.GetValuesFromDevice().Wait();

            Assert.Equal(EIcc4cControlModeSystems.hOpticParameter, executor.Model.SelectedMode);
        }

        [Fact]
        public void ControlModeIsReadIntoTheViewWhenTheWidgetOpens()
        {
            // The mode is set on the board before the executor exists, so only the read on
            // PostRegistration can show it.
            _module.Controller.SetControlModeStageSystem(EChannel.Channel0, EIcc4cControlModeSystems.hOpticParameter);
            var executor = _module.Executor<IControlModeViewExecutor>();
            EIcc4cControlModeSystems? shown = null;
            executor.OnModelChange += model => shown = model.SelectedMode;

            new ControlModeViewModel {ViewExecutor1 = executor}.PostRegistration();

            WaitFor(() => shown == EIcc4cControlModeSystems.hOpticParameter);
        }

        [Fact]
        public void InputConditioningWritesOffsetAndScaleToTheChannel()
        {
            var executor = _module.Executor<IInputConditioningOffsetAndScaleViewExecutor>();

            executor.SetValues(0.5f, -2f).Wait();

            Assert.Equal(0.5f, _module.Peek("InputConditioningOffsetAndScaleOffset", EChannel.Channel0));
            Assert.Equal(-2f, _module.Peek("InputConditioningOffsetAndScaleScale", EChannel.Channel0));
        }

        [Fact]
        public void OutputSystemWritesTheCurrentLimitInAmperesToEveryChannelAndReadsItBackInMilliamperes()
        {
            var executor = _module.Executor<IOutputSystemViewExecutor>("XPR-20 (ICC-4c)");

            // 250 mA is sent as 0.25 A; waiting for channel 1 shows the write goes past channel 0.
            executor.ChangeValueInDeviceAndState(EOutputSignalLinearOutputStage.CurrentLimit, 250);
            WaitFor(() => _module.Peek("LinearOutputStageCurrentLimit", EChannel.Channel1) != null);
            executor.GetValuesFromDevice().Wait();

            Assert.Equal(0.25f, _module.Peek("LinearOutputStageCurrentLimit", EChannel.Channel0));
            Assert.Equal(250f, executor.Model.CurrentLimit);
        }

        [Fact]
        public void SnapshotsAreSavedPersistentlyIntoTheSelectedSlotAndLoaded()
        {
            var executor = _module.Executor<ISnapshotManagerViewExecutor>();
            _module.Controller.SetFrontEndVoltage(10f);

            executor.SnapshotNumberChanged(2);
            executor.ExecuteMenuItem(EActionItemId.PersistentSave);
            WaitFor(() => _module.Peek("PersistedSnapshots") != null);
            // The voltage changes after saving, so 10 after loading can only come from the
            // snapshot.
            _module.Controller.SetFrontEndVoltage(15f);
            executor.LoadSnapshot(1).Wait();

            Assert.Equal(10f, _module.Controller.GetFrontEndVoltage());
            // A persistent save must leave nothing under the plain snapshot key for slot 2.
            Assert.Null(_module.Peek("Snapshot", 2));
        }

        [Fact]
        public void ProductSafeRemoveReachesTheBoardOfTheElectronic()
        {
            var product = new ProductProperties(new ProductType("EL-16-40-TC (ICC-4c)"), "P1");
            var other = new ProductProperties(new ProductType("XPR-20 (ICC-4c)"), "P2");
            _module.Simulate("ProductTypesList", new[] {product, other});

            _module.Container.Resolve<IProductSafeRemove>().SafelyRemoveProduct(_module.ElectronicId, product);

            // Only the matching product is removed; the other keeps its place in the list.
            Assert.Equal(new[] {other}, _module.Controller.ProductTypesList);
        }
    }
}
