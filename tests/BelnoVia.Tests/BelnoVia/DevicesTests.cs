using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Redux.Actions;
using BelnoVia.Services;
using EvmeVo.Dtos;
using EvmeVo.Services;
using GeneralModuleCore.Services;
using GeneralModuleUi.Device;
using GeneralModuleUi.Dto;
using ICC_4c_Pwm.Device;
using ICC4cPwmSdk.Device;
using MrE2ModuleSdk.Device;
using MrE2ModuleSdk.Dto;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using Unity;
using Xunit;

namespace BelnoVia.Tests.BelnoVia
{
    /// <summary>
    /// The electronics and products jobs from the program's start in development mode. What a
    /// dialog returns is dispatched as the executor dispatches it once the dialog has closed.
    /// </summary>
    [Collection("Core loader")]
    public class DevicesTests
    {
        /// <summary>
        /// Shared by the tests below, and passed to the simulated board as the products it reports.
        /// </summary>
        private static readonly ProductProperties Lens = new ProductProperties(new ProductType("EL-16-40-TC (ICC-4c)"), "LENS1");
        private static readonly ProductProperties Actuator = new ProductProperties(new ProductType("XPR-20 (ICC-4c)"), "XPR1");

        /// <summary>
        /// What ElectronicsViewExecutor.AddElectronic does with the electronic chosen in its dialog.
        /// </summary>
        internal static ElectronicItemState Add(UnityContainer program, string name, params ProductProperties[] products)
        {
            // The products are simulated before connecting, so the refresh at the end of this
            // method finds them.
            Icc4CPwmDeviceController.Simulate(name, "ProductTypesList", products);
            var manager = program.Resolve<IElectronicsManager>();
            // Single fails if no port, or more than one, has this name. Development mode lists two
            // ICC-4C boards, so the name is what picks one.
            var electronic = manager.Connect(manager.GetAvailablePorts().Single(port => port.ElectronicItem.Id.Name == name));
            program.Store().Dispatch(new AddElectronicAction(electronic));
            // The second action makes the board the selected electronic. The tests rely on the
            // last one added being the selected one.
            program.Store().Dispatch(new ElectronicChangedAction(electronic));
            // Lists the products of the electronic just selected, so that only its products are
            // shown.
            program.Resolve<IProductViewExecutor>().RefreshProduct();
            return electronic;
        }

        [Fact]
        public async Task AnElectronicIsListedWithItsProductsRenamedAndDisconnected()
        {
            var program = Program.Start();
            // The MR-E-2 is added with no products, so the toolbox afterwards lists only the lens
            // on the board.
            var mrE2 = Add(program, "DVLP1234");
            var board = Add(program, "ICC4C123", Lens);

            var products = program.State().ToolboxState.Products;
            Assert.Equal(new[] {"EL-16-40-TC (ICC-4c)"}, products.List.Select(product => product.Id.Name));
            Assert.Equal(products.List.Single(), products.Selected);

            program.Store().Dispatch(new RenameItemAction<ElectronicItemState>(board, "Bench board"));
            program.Store().Dispatch(new RenameItemAction<ProductItemState>(products.Selected, "Left lens"));
            Assert.Equal("Bench board", program.State().ToolboxState.Electronics.Selected.Id.Name);
            Assert.Equal("Left lens", program.State().ToolboxState.Products.List.Single().Id.Name);

            // Disconnecting the electronic that is not selected leaves the selection as it is.
            var electronics = program.Resolve<IElectronicsViewExecutor>();
            // mrE2 is not selected, since board was added after it.
            await electronics.Disconnect(mrE2, false);
            Assert.Equal(new[] {board}, program.State().ToolboxState.Electronics.List);
            Assert.Equal(board, program.State().ToolboxState.Electronics.Selected);

            await electronics.Disconnect(board, false);
            Assert.Empty(program.State().ToolboxState.Electronics.List);
            Assert.Null(program.State().ToolboxState.Electronics.Selected);
            Assert.Empty(program.State().ToolboxState.Products.List);
            // Once disconnected, the module's controller resolver no longer gives a controller for
            // the board's id.
            Assert.Null(program.Resolve<IPlatformContextResolver>().Resolve<IDeviceControllerResolver>(board.Properties.Type).Get(board.Id));
        }

        [Fact]
        public void ProductsAreRefreshedFromTheBoardAndOneIsSafelyRemoved()
        {
            var program = Program.Start();
            Add(program, "ICC4C123", Lens);
            var products = program.Resolve<IProductViewExecutor>();
            // With one product listed, SafelyRemove is offered.
            Assert.True(program.State().ToolboxState.Products.IsSafelyRemoveAvailable);

            // The board now reports two products, and the refresh button reads them again in the
            // board's order.
            Icc4CPwmDeviceController.Simulate("ICC4C123", "ProductTypesList", new[] {Lens, Actuator});
            products.RefreshProductsByButton();
            Assert.Equal(new[] {Lens, Actuator}, program.State().ToolboxState.Products.List.Select(product => product.Properties));

            // Selects the second product (index 1), the one SafelyRemove removes next.
            program.Store().Dispatch(new ProductChangedAction(program.State().ToolboxState.Products.List[1]));
            products.SafelyRemove();
            Assert.Equal(new[] {Lens}, program.State().ToolboxState.Products.List.Select(product => product.Properties));
        }

        [Fact]
        public async Task DeviceErrorsAreTranslatedAndClearedAndAPortThatStopsAnsweringIsMarkedUnlessPaused()
        {
            var program = Program.Start();
            // Both managers are initialized so that device errors and the polling results reach
            // the state. Without polling, ErrorType would stay None in both halves of this test.
            program.Resolve<IErrorDialogTriggerManager>().Initialize();
            program.Resolve<IPollingOfPortsManager>().Initialize();
            var board = Add(program, "ICC4C123");

            // The expected text is that module's IDeviceError with code 1.
            Icc4CPwmDeviceController.Simulate("ICC4C123", "ErrorCodes", new[] {1});
            var errors = program.Resolve<IDialogDeviceErrorViewExecutor>();
            var error = errors.GetErrorList(board).Single();
            Assert.Equal(program.Resolve<IPlatformContextResolver>().ResolveAll<IDeviceError>(board.Properties.Type).Single(e => e.Code == 1).ErrorMessage,
                error.ErrorText);
            errors.ClearErrorFlags(board);
            Assert.Empty(errors.GetErrorList(board));
            Assert.Equal(EDeviceErrorType.None, program.State().ToolboxState.Electronics.List.Single().ErrorType);

            var connections = program.Resolve<IConnectionManager>();
            connections.PausePollingPort(board.Id);
            // The port stops answering while polling is paused, so for the 2.5 s wait no mark may
            // appear.
            Icc4CPwmDeviceController.Simulate("ICC4C123", "Connected", false);
            await Task.Delay(2500);
            Assert.Equal(EDeviceErrorType.None, program.State().ToolboxState.Electronics.List.Single().ErrorType);

            connections.RestartPollingPort(board.Id);
            // Waits up to 50 × 100 ms = 5 s for the mark, and leaves as soon as it is set.
            for (var wait = 0; wait < 50 && program.State().ToolboxState.Electronics.List.Single().ErrorType == EDeviceErrorType.None; wait++)
            {
                await Task.Delay(100);
            }

            Assert.Equal(EDeviceErrorType.PortNotResponding, program.State().ToolboxState.Electronics.List.Single().ErrorType);
        }

        [Fact]
        public void EachElectronicIsClaimedByOneUpdaterAndReleasedAtExit()
        {
            var program = Program.Start();
            var icc4C = Add(program, "ICC4C123");
            var ecc1C = Add(program, "ECC1C123");
            var updaters = program.Resolve<IPlatformContextResolver>().ResolveAll<IUpdateUtility>();

            // Each connected electronic must be claimed by exactly one updater, and that updater
            // must name its family.
            Assert.Contains("ICC-4C", updaters.Single(updater => updater.IsSupportedRequiredUpdateManager(icc4C.Id)).GetSupportedElectronic());
            Assert.Contains("ECC-1C", updaters.Single(updater => updater.IsSupportedRequiredUpdateManager(ecc1C.Id)).GetSupportedElectronic());
            // In the recovery widget and in direct mode an updater is chosen by the type alone.
            foreach (var type in program.Resolve<IRecoveryWidgetViewExecutor>().GetElectronicTypes().Where(type => type != "NoElectronic"))
            {
                Assert.Single(updaters, updater => updater.IsSupportedRequiredUpdateManager(type));
            }

            // Built directly, not resolved from the container. It must still disconnect the
            // controllers the program connected.
            new ExitCleanUpManager().CleanUpDevices();
            // Resolved through the ICC-4C type for both boards. ConnectionTests shows an ECC-1C
            // board has type ("ICC-4C", "ECC-1C"), so the same resolver holds both.
            var controllers = program.Resolve<IPlatformContextResolver>().Resolve<IDeviceControllerResolver>(icc4C.Properties.Type);
            Assert.False(controllers.Get(icc4C.Id).IsConnected() || controllers.Get(ecc1C.Id).IsConnected());
        }

        /// <summary>
        /// UpdateFirmware from the board's firmware widget once the file and the Windows DFU driver
        /// are found: polling paused, then the update worker's work and its completion. Gives the
        /// notifications shown.
        /// </summary>
        private static List<string> UpdateFromTheFirmwareWidget(UnityContainer program, ElectronicItemState board, out UpdateUtilityWidgetViewExecutor widget)
        {
            // Cast to the concrete type because DoUpdate and FinishUpdating are private to it.
            widget = (UpdateUtilityWidgetViewExecutor) program.Resolve<IUpdateUtilityWidgetViewExecutor>();
            widget.WidgetId = new WidgetId(new EntityId(3002, "Firmware"), board.Id, null, null);
            // SetElectronicType, but for its check for the direct-update widget, whose constants hold WPF colours.
            widget.ElectronicType = board.Properties.Type;
            widget.Model.Path = Path.GetFullPath("firmware.hex");
            // A two-line Intel HEX file: one data record and the end-of-file record.
            File.WriteAllLines(widget.Model.Path, new[] {":0400000001020304F2", ":00000001FF"});
            var notifications = new List<string>();
            widget.ShowNotificationEvent += (text, type, time) => notifications.Add(text);

            // Paused before the worker runs, as the widget does. FinishUpdating must start polling
            // again, as the ECC-1C test checks.
            program.Resolve<IConnectionManager>().PausePollingPort(board.Id);
            // Runs the worker's two handlers in order on the test thread. The completion carries
            // no result, no error and no cancellation.
            foreach (var (step, args) in new (string, EventArgs)[] {("DoUpdate", new DoWorkEventArgs(null)), ("FinishUpdating", new RunWorkerCompletedEventArgs(null, null, false))})
            {
                typeof(UpdateUtilityWidgetViewExecutor).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(widget, new object[] {null, args});
            }

            return notifications;
        }

        [Fact]
        public void AnMrE2BoardIsUpdatedFromTheFirmwareWidgetAndReconnectedInProMode()
        {
            var program = Program.Start();
            var board = Add(program, "DVLP1234");

            // Exactly one notification, and it is the success text.
            Assert.Equal(new[] {Resources.Localization.Localization.UpdateSuccess}, UpdateFromTheFirmwareWidget(program, board, out var widget));
            // After the update the MR-E-2 is connected again, in Pro mode.
            Assert.Equal(EBoardMode.Pro, program.Controller<MrE2ForMr15Dash30DeviceController>(board).Mode);
            Assert.True(widget.Model.IsUpdateNotInProgress);
        }

        [Fact]
        public void AnEcc1CBoardIsUpdatedOnItsSerialPortAndPolledAgain()
        {
            var program = Program.Start();
            var board = Add(program, "ECC1C123");

            Assert.Equal(new[] {Resources.Localization.Localization.UpdateSuccess}, UpdateFromTheFirmwareWidget(program, board, out _));
            Assert.False(program.Resolve<IPollingPauseManager>().IsPollingPaused(board.Id));
        }

        [Fact]
        public void ThePropertiesWidgetOfAConnectedBoardGetsItsModulesImage()
        {
            var program = Program.Start();
            var board = Add(program, "ICC4C123", Lens);

            // What PropertiesWidgetViewExecutor.LoadProperties resolves; the image it gives is a WPF view.
            Assert.IsType<Icc4CPwmModuleImage>(program.Resolve<IPlatformContextResolver>().Resolve<IModuleImage>(board.Properties.Type));
        }

        [Fact]
        public async Task AReconnectedPortIsPolledAgainForAProductFittedLater()
        {
            var program = Program.Start();
            program.Resolve<IErrorDialogTriggerManager>().Initialize();
            program.Resolve<IPollingOfPortsManager>().Initialize();
            var board = Add(program, "ICC4C123");
            // The port stops answering right after the add. The loop waits up to 5 s for
            // PortNotResponding.
            Icc4CPwmDeviceController.Simulate("ICC4C123", "Connected", false);
            for (var wait = 0; wait < 50 && program.State().ToolboxState.Electronics.List.Single().ErrorType != EDeviceErrorType.PortNotResponding; wait++)
            {
                await Task.Delay(100);
            }

            // What the port-not-responding dialog does when the user picks Reconnect.
            Assert.True(program.Resolve<IElectronicsManager>().Reconnect(board));
            // The lens is fitted only after the reconnect, and no RefreshProduct follows. Only the
            // restarted polling can list it.
            Icc4CPwmDeviceController.Simulate("ICC4C123", "ProductTypesList", new[] {Lens});
            // Up to 50 × 100 ms = 5 s for the polled product to appear.
            for (var wait = 0; wait < 50 && program.State().ToolboxState.Products.List.Count == 0; wait++)
            {
                await Task.Delay(100);
            }

            Assert.Equal(new[] {Lens}, program.State().ToolboxState.Products.List.Select(product => product.Properties));
        }
    }
}
