using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using GeneralModuleUi.Mvvm.Module.Model;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewModels;
using ICC_4c_Pwm.Mvvm.ViewExecutors;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using ICC_4c_Pwm.Mvvm.ViewModels.Lenses;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Dtos;
using Unity;
using Xunit;

namespace BelnoVia.Tests.ICC4cPwm
{
    /// <summary>
    /// What the view models take from their executors' models, without the WPF dispatcher.
    /// </summary>
    public class ViewModelRuleTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets a fresh module.
        /// </summary>
        private readonly Icc4CPwmModule _module = new Icc4CPwmModule();

        [Fact]
        public void AnalogTransitionShowsTheRangeItsExecutorAllows()
        {
            var viewModel = _module.Container.Resolve<InputSystemAnalogTransitionCurrentViewModel>();

            // The range is exposed as text, hence the string comparison.
            Assert.Equal("100", viewModel.RangeMax);
            Assert.Equal("-100", viewModel.RangeMin);
        }

        [Fact]
        public void BoardStatusTellsTheViewOfANewMcuLoad()
        {
            var viewModel = _module.Container.Resolve<BoardStatusViewModel>();
            var changed = new List<string>();
            viewModel.PropertyChanged += (sender, args) => changed.Add(args.PropertyName);

            viewModel.OnViewExecutorChange(new BoardStatusModel(new ActionButtonContextMenuItem[0], 24, 0.5f, 12, 12, 40));

            Assert.Contains(nameof(BoardStatusViewModel.McuLoad), changed);
        }

        /// <summary>
        /// Runs the action where the decimal separator is a comma. The view models below are built
        /// on their executors without subscribing to them (that marshals through WPF's dispatcher).
        /// </summary>
        private static void InCommaDecimalCulture(System.Action action)
        {
            // The culture is restored in finally so later work on this thread isn't left in de-DE,
            // even if the action throws.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                action();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AnalogTransitionValidatesAgainstTheLatestCurrentLimitsOnly()
        {
            // Built directly and not resolved, so the view model doesn't subscribe to the
            // executor.
            var viewModel = new InputSystemAnalogTransitionCurrentViewModel {ViewExecutor1 = _module.Executor<IInputSystemAnalogTransitionCurrentViewExecutor>()};
            // Under ±100, the 250 set below would be refused; the later ±300 must replace those
            // limits for the write to go through.
            viewModel.SetMinAndMaxCurrent(-100, 100);
            viewModel.SetMinAndMaxCurrent(-300, 300);
            viewModel.RangeMaxText = "250";

            viewModel.WriteValuesToDevice();

            // The write completes in the background, so this waits up to 5 seconds; SpinUntil
            // returns false if nothing arrives.
            Assert.True(SpinWait.SpinUntil(() => _module.Peek("AnalogInputValuePoints", EChannel.Channel0) != null, 5000));
        }

        [Fact]
        public void InputConditioningStaysInRealTimeAfterARead()
        {
            var executor = _module.Executor<IInputConditioningOffsetAndScaleViewExecutor>();
            var viewModel = new InputConditioningOffsetAndScaleViewModel {ViewExecutor1 = executor, IsRealTimeInputEnabled = true};
            executor.Model.Offset = 0.5f;
            executor.Model.Scale = 2f;

            viewModel.OnViewExecutorChange(executor.Model);
            // Gives any write the change might trigger time to reach the device before checking
            // that none did.
            Thread.Sleep(300);

            Assert.True(viewModel.IsRealTimeInputEnabled);
            // 2f.ToString() uses the current culture, as the view model's text does.
            Assert.Equal(2f.ToString(), viewModel.ScaleText);
            // Null means nothing was written: a value that was read must not be sent back.
            Assert.Null(_module.Peek("InputConditioningOffsetAndScaleScale", EChannel.Channel0));
        }

        [Fact]
        public void OutputSystemValuesReadAreNotWrittenToTheOtherChannels()
        {
            var executor = _module.Executor<IOutputSystemViewExecutor>();
            var viewModel = new OutputSystemViewModel {ViewExecutor1 = executor, IsRealTimeInputEnabled = true};
            executor.Model.CurrentLimit = 250;
            executor.Model.OutputDisabled = true;

            viewModel.OnViewExecutorChange(executor.Model);
            Thread.Sleep(300);

            Assert.Equal("250", viewModel.CurrentLimitText);
            Assert.True(viewModel.OutputDisabled);
            // A read must not cause writes to channel 1.
            Assert.Null(_module.Peek("LinearOutputStageCurrentLimit", EChannel.Channel1));
            Assert.Null(_module.Peek("LinearOutputStageOutputDisabled", EChannel.Channel1));
        }

        [Fact]
        public void StaticInputCurrentReadIsShownInACommaDecimalCultureAndNotWrittenBack()
        {
            var executor = _module.Executor<IInputSystemStaticInputViewExecutor>();
            var viewModel = new InputSystemStaticInputViewModel {ViewExecutor1 = executor};
            executor.Model.IsRealTime = true;
            executor.Model.StaticValue = 50.5f;

            // Only the change runs in the comma culture, which is why the expected text is "50,5".
            InCommaDecimalCulture(() => viewModel.OnViewExecutorChange(executor.Model));
            Thread.Sleep(300);

            Assert.Equal("50,5", viewModel.StaticValueText);
            Assert.Null(_module.Peek("InputSignalStaticInputCurrent", EChannel.Channel0));
        }

        [Fact]
        public void SignalGeneratorShowsTheLimitsItReadsInFocalPowerAsRead()
        {
            // The limits are written to the device in focal power before the executor reads them.
            _module.Controller.SetSignalGeneratorParameters(EChannel.Channel0,
                new SignalGeneratorParametersDto(0.5f, 10, 1.5f, 0, ESignalGeneratorShape.Sine, false, EICC4cPwmUnitType.FocalPower, 0.5f, 0));
            var executor = _module.Executor<IInputSystemSignalGeneratorViewExecutor>();
            var viewModel = new InputSystemSignalGeneratorViewModel {ViewExecutor1 = executor};
            // A change before the read, so the change after it must replace what was shown.
            viewModel.OnViewExecutorChange(executor.Model);

            executor.ReadValuesFromDevice().Wait();
            viewModel.OnViewExecutorChange(executor.Model);

            Assert.Equal((1f, 2f), (executor.Model.LowerLimit, executor.Model.UpperLimit));
            // The view model shows the limits as read, without converting them to another unit.
            Assert.Equal(("1", "2"), (viewModel.LowerLimit, viewModel.UpperLimit));
        }

        [Fact]
        public void NumbersAreShownAndParsedInTheSameCulture()
        {
            var logger = new BoardLoggerViewModel {ViewExecutor1 = _module.Executor<IBoardLoggerViewExecutor>()};
            var status = new BoardStatusViewModel {ViewExecutor1 = _module.Executor<IBoardStatusViewExecutor>()};
            var transition = new InputSystemAnalogTransitionCurrentViewModel {ViewExecutor1 = _module.Executor<IInputSystemAnalogTransitionCurrentViewExecutor>()};
            var generator = new InputSystemSignalGeneratorViewModel {ViewExecutor1 = _module.Executor<IInputSystemSignalGeneratorViewExecutor>()};
            var vector = new InputSystemArbitraryVectorViewModel {ViewExecutor1 = _module.Executor<IInputSystemArbitraryVectorViewExecutor>()};
            var boardStatus = new BoardStatusModel(new ActionButtonContextMenuItem[0], 24, 0.5f, 12, 12.5f, 40) {IsEditingSlidersEnabled = true};
            var range = transition.ViewExecutorModule.Model;
            range.RangeMax = 12.5f;
            range.IsRangeChangeAllowed = true;

            // All values are shown and typed while de-DE is active; the asserts below run after
            // the culture is restored and compare the strings stored then.
            InCommaDecimalCulture(() =>
            {
                logger.OnViewExecutorChange(new BoardLoggerModel(new ActionButtonContextMenuItem[0], "", 12.5f, false, 0));
                status.OnViewExecutorChange(boardStatus);
                transition.OnViewExecutorChange(range);
                generator.SelectedOption = (int) EICC4cPwmUnitType.Diopter;
                generator.UpperLimit = "1,25";
                vector.SampleFrequency = "1500,5";
            });

            Assert.Equal("12,5", logger.SampleFrequency);
            Assert.Equal("12,5", status.FrontEndVoltage);
            Assert.Equal("12,5", transition.RangeMax);
            // "1,25" must be parsed and shown again with the same comma, not read as 125.
            Assert.Equal("1,25", generator.UpperLimit);
            Assert.Equal("1500,5", vector.SampleFrequency);
        }
    }
}
