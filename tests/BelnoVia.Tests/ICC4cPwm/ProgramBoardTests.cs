using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Redux.Actions;
using BelnoVia.Tests.BelnoVia;
using EvmeVo.Dtos;
using EvmeVo.Services;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GeneralModuleUi.Services;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using ICC_4c_Pwm.Mvvm.ViewModels.Lenses;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Dtos;
using OptoProductModuleApi.Dtos;
using Unity;
using Xunit;

namespace BelnoVia.Tests.ICC4cPwm
{
    /// <summary>
    /// An ICC-4C board connected from the program's start as the add-electronics dialog connects
    /// it, its widgets taken from the module container as the program takes them.
    /// </summary>
    [Collection("Core loader")]
    public class ProgramBoardTests
    {
        private static readonly ProductProperties Lens = new ProductProperties(new ProductType("EL-16-40-TC (ICC-4c)"), "LENS1");
        private static readonly ProductProperties SecondLens = new ProductProperties(new ProductType("EL-10-30-TC (ICC-4c)"), "LENS2");
        private static readonly ProductProperties Actuator = new ProductProperties(new ProductType("XPR-20 (ICC-4c)"), "XPR1");

        /// <summary>
        /// xUnit builds a new instance per test, so each test starts its own program.
        /// </summary>
        private readonly UnityContainer _program = Program.Start();

        private ElectronicItemState _board;

        private IPlatformContextResolver Module => _program.Resolve<IPlatformContextResolver>();

        /// <summary>
        /// The Simulate and Peek calls below reach this board through the same serial "ICC4C123".
        /// </summary>
        private void Connect(params ProductProperties[] products) => _board = DevicesTests.Add(_program, "ICC4C123", products);

        /// <summary>
        /// Resolves the executor for the board's type and binds it to the board and product; the
        /// product must appear exactly once in the toolbox list.
        /// </summary>
        private T Widget<T>(ProductProperties product) where T : IWidgetViewExecutor
        {
            var executor = Module.Resolve<T>(_board.Properties.Type);
            var productId = _program.State().ToolboxState.Products.List.Single(item => item.Properties.Equals(product)).Id;
            executor.WidgetId = new WidgetId(new EntityId(1, "widget"), _board.Id, productId, product);
            return executor;
        }

        /// <summary>
        /// Records only the captions of error boxes; warnings are always confirmed.
        /// </summary>
        private class ErrorMessages : IErrorMessageManager
        {
            public List<string> Shown { get; } = new List<string>();

            public void ShowErrorMessageBox(string errorMessage, string caption) => Shown.Add(caption);

            public bool ShowWarningMessageBox(string warningMessage, string caption) => true;
        }

        /// <summary>
        /// Under Mono only the UI systems whose views load are registered: the lens's EEPROM widget
        /// (5), the XPR's input signal (3) and EEPROM widget (4).
        /// </summary>
        [Fact]
        public void TheSystemsListOffersTheWidgetsOfTheSelectedLensOrXpr()
        {
            Connect(Lens, Actuator);
            var systems = _program.Resolve<ISystemsViewExecutor>();
            var products = _program.State().ToolboxState.Products.List;

            // Refresh after each product change rebuilds the list for that product; the lens's
            // list is copied before the second change replaces it.
            _program.Store().Dispatch(new ProductChangedAction(products.Single(product => product.Properties.Equals(Lens))));
            systems.Refresh();
            var lensSystems = _program.State().ToolboxState.Systems.List.Select(system => system.Id.Id).ToList();
            _program.Store().Dispatch(new ProductChangedAction(products.Single(product => product.Properties.Equals(Actuator))));
            systems.Refresh();

            Assert.Equal(new long[] {5}, lensSystems);
            Assert.Equal(new long[] {3, 4}, _program.State().ToolboxState.Systems.List.Select(system => system.Id.Id));
        }

        [Fact]
        public void EachLensOfABoardKeepsItsOwnControlMode()
        {
            Connect(Lens, SecondLens);
            var first = Widget<IControlModeViewExecutor>(Lens);
            var second = Widget<IControlModeViewExecutor>(SecondLens);
            // The first lens is set before the second, so a shared register would show the
            // second's mode on both when read back.
            first.ChangeControlModeRegister(EIcc4cControlModeSystems.NormalOperating).Wait();

            second.ChangeControlModeRegister(EIcc4cControlModeSystems.hOpticParameter).Wait();
            first.GetValuesFromDevice().Wait();
            second.GetValuesFromDevice().Wait();

            Assert.Equal(EIcc4cControlModeSystems.NormalOperating, first.Model.SelectedMode);
            Assert.Equal(EIcc4cControlModeSystems.hOpticParameter, second.Model.SelectedMode);
        }

        /// <summary>
        /// The input-signal view model itself can't be built under Mono (its focal-power child
        /// paints with WPF brushes); its analog-input child and that one's transitions can.
        /// </summary>
        [Fact]
        public void TheAnalogInputWidgetsTransitionsKeepTheirPagesAsTheContainerBuildsThem()
        {
            Connect(Lens);
            var viewModel = Module.Resolve<InputSystemAnalogInputViewModel>(_board.Properties.Type);

            var transition = viewModel.ViewExecutorModule.Model.InputSystemAnalogTransitionCurrentModel;

            // The child view model must share the parent's model instance, not hold its own.
            Assert.Same(viewModel.InputSystemAnalogTransitionCurrentViewModel.ViewExecutorModule.Model, transition);
            Assert.Equal(viewModel.InputSystemAnalogTransitionCurrentViewModel.PointsDataRowsPerPage, transition.StepPointsRowsPerPage);
            // Both sides being zero would pass the equality above.
            Assert.NotEqual(0, transition.StepPointsRowsPerPage);
        }

        [Fact]
        public void AProModeVectorPastTheCurrentLimitIsRefused()
        {
            Connect(Lens);
            // The device starts with a one-value vector on channel 0, so a refused write leaves
            // exactly that.
            Icc4CPwmDeviceController.Simulate("ICC4C123", "InputSignalVectorPatternValues", new List<float> {0.1f}, EChannel.Channel0);
            var executor = Widget<IInputSystemArbitraryVectorViewExecutor>(Lens);
            executor.SetMinAndMaxCurrent(-250, 250);
            executor.UnitChanged(EICC4cPwmUnitType.Current);
            executor.Model.VectorValues = new List<float> {0.1f, 0.3f};

            executor.SetToDevice(true).Wait();

            // The device still holds the earlier vector, so the new one was not sent.
            Assert.Equal(new List<float> {0.1f}, Icc4CPwmDeviceController.Peek("ICC4C123", "InputSignalVectorPatternValues", EChannel.Channel0));
        }

        [Fact]
        public void AMalformedVectorFileKeepsTheVector()
        {
            Connect(Lens);
            var file = Path.GetTempFileName();
            // One valid number and one that isn't, so the import fails after reading part of the
            // file.
            File.WriteAllText(file, "0.1\nnot a number\n");
            var messages = new ErrorMessages();
            var container = Module.Resolve<IUnityContainer>(_board.Properties.Type);
            // The file chooser and message boxes are replaced in the board's own container, so the
            // import reads this file and the error is recorded rather than shown.
            container.RegisterInstance<IFileHandlerManager>(new Icc4CPwmModule.ChosenFile(file));
            container.RegisterInstance<IErrorMessageManager>(messages);
            var executor = Widget<IInputSystemArbitraryVectorViewExecutor>(Lens);
            // Differs from the file's first value, so a partial import would show.
            executor.Model.VectorValues = new List<float> {0.2f};
            try
            {
                executor.ImportValues();
            }
            finally
            {
                // The file is removed even if the import throws.
                File.Delete(file);
            }

            Assert.Equal(new List<float> {0.2f}, executor.Model.VectorValues);
            // The failure is reported in exactly one error box.
            Assert.Single(messages.Shown);
        }
    }
}
