using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using GeneralModuleUi.Services;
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
        public void StaticInputCurrentIsWrittenInAmperesAndShownAsTheActiveSystem()
        {
            _module.Controller.SetInputSignalStageSystem(EChannel.Channel0, EInputSignalStageSystem.ArbitraryVector);
            var executor = _module.Executor<IInputSystemStaticInputViewExecutor>();

            executor.SelectionChanged(EICC4cPwmUnitType.Current);
            executor.ChangeValueInState(120f);
            executor.SetValuesToDevice();
            WaitFor(() => (EInputSignalStageSystem?) _module.Peek("InputSignalStageSystem", EChannel.Channel0) == EInputSignalStageSystem.StaticInput);

            Assert.Equal(0.12f, _module.Peek("InputSignalStaticInputCurrent", EChannel.Channel0));
            Assert.Equal(EInputSignalStageSystem.StaticInput, ActiveInputSystem());
        }

        [Fact]
        public void StaticInputShowsTheOutputCurrentInMilliamperes()
        {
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
            executor.ChangeValueInState(EInputSignalSignalGeneratorParameters.UpperLimit, 150f);
            executor.ChangeValueInState(EInputSignalSignalGeneratorParameters.Frequency, 10f);

            executor.SetValuesToDevice().Wait();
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
            executor.SetMinAndMaxCurrent(-0.2, 0.2);
            executor.UnitChanged(EICC4cPwmUnitType.Current);
            executor.Model.VectorValues = new List<float> {0.1f, -0.1f};
            executor.Model.IsRunning = true;

            executor.SetToDevice(true).Wait();

            Assert.Equal(new List<float> {0.1f, -0.1f}, _module.Controller.GetInputSignalVectorPatternValues(EChannel.Channel0));
            Assert.True(_module.Controller.GetInputSignalVectorPatternRunning(new[] {EChannel.Channel0}).Single());
            Assert.Equal(EInputSignalStageSystem.ArbitraryVector, ActiveInputSystem());
        }

        [Fact]
        public void AnExportedVectorIsReadBackInACommaDecimalCulture()
        {
            var file = Path.GetTempFileName();
            _module.Container.RegisterInstance<IFileHandlerManager>(new ChosenFile(file));
            var executor = _module.Executor<IInputSystemArbitraryVectorViewExecutor>();
            executor.Model.VectorValues = new List<float> {1.5f, -0.25f};
            var culture = Thread.CurrentThread.CurrentCulture;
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

        /// <summary>
        /// The user picks this file in every file dialog.
        /// </summary>
        private class ChosenFile : IFileHandlerManager
        {
            private readonly string _path;

            public ChosenFile(string path) => _path = path;

            public string GetFilePathWithOpenFileDialog(string extension, string filter) => _path;

            public string GetFilePathWithSaveFileDialog(string fileName, string extension, string filter) => _path;

            public string GetFolderPath() => Path.GetDirectoryName(_path);
        }
    }
}
