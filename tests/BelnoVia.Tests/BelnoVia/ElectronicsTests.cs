/*
 * Drives the program's electronics handling through a started Program. The add-electronics dialog
 * searches ports, the electronics manager connects boards, the store's AddElectronicAction lists
 * them, and the electronics view executor disconnects a setup. Assertions read the store's toolbox
 * state afterwards. The second test registers a simulated camera in the static SystemList and
 * clears it in finally.
 */
using System.Linq;
using System.Threading.Tasks;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Redux.Actions;
using BGAPI2;
using EvmeVo.Services;
using OptoProductModuleApi.Device;
using Unity;
using Xunit;

namespace BelnoVia.Tests.BelnoVia
{
    /// <summary>
    /// Tests in one xUnit collection, SearcherTests among them, run one at a time, so only one test
    /// fills the static SystemList at once.
    /// </summary>
    [Collection("Core loader")]
    public class ElectronicsTests
    {
        [Fact]
        public async Task AddElectronicsDialogListsTheElectronicsFoundAndConnectsTheChosenOneUnderAUniqueName()
        {
            var program = Program.Start();
            var dialog = program.Resolve<IAddElectronicsDialogViewExecutor>();

            // The flag is cleared before the search and set after it; the IsComportsSearchFinished
            // assertion below depends on the second call.
            dialog.SearchComportFinished(false);
            await dialog.SearchComPorts();
            dialog.SearchComportFinished(true);

            Assert.Equal(5, dialog.Model.ComPorts.Count);
            Assert.True(dialog.Model.IsComportsSearchFinished);

            // ElectronicsViewExecutor.AddElectronic connects the choice and lists it; a second
            // search finds a second board of the same name.
            var manager = program.Resolve<IElectronicsManager>();
            // The first pass takes the board from the dialog's list and the second from a fresh
            // GetAvailablePorts call, so one board type is connected twice and the expected names
            // show the later one suffixed with " (2)".
            foreach (var ports in new[] {dialog.Model.ComPorts, manager.GetAvailablePorts()})
            {
                var board = ports.First(port => port.ElectronicItem.Properties.Type.Type == "MR-E-2");
                program.Store().Dispatch(new AddElectronicAction(manager.Connect(board)));
            }

            Assert.Equal(new[] {"DVLP1234", "DVLP1234 (2)"}, program.State().ToolboxState.Electronics.List.Select(electronic => electronic.Id.Name));
        }

        /// <summary>
        /// The lens driver of a setup is disconnected, as a port that stops answering is: the setup
        /// goes first with its widgets, and the camera left is selected once the driver is let go.
        /// </summary>
        [Fact]
        public async Task DisconnectingAMemberOfASetupDisconnectsTheSetupAndSelectsTheNextElectronic()
        {
            var camera = new BGAPI2.Device {Id = "cam1", Vendor = "Vendor", Model = "M", SerialNumber = "CAM1", TLType = "USB3"};
            SystemList.Instance["Producer"] = new BGAPI2.System {DisplayName = "Producer", Interfaces = {["usb"] = new Interface {Devices = {["cam1"] = camera}}}};
            try
            {
                var program = Program.Start();
                // Single throws, rather than returning false, for a candidate whose ComDevices
                // count is not one.
                await program.ConnectSetup(found => found.ElectronicItem.Properties.Type.Type == "GenICamGardasoftSetup"
                    && found.ComDevices.Single().ElectronicItem.Properties.Type.Type == "Gardasoft-Driver");
                var connected = program.State().ToolboxState.Electronics.List;

                await program.Resolve<IElectronicsViewExecutor>().Disconnect(connected[0], false);

                Assert.Equal(new[] {connected[1]}, program.State().ToolboxState.Electronics.List);
                Assert.Equal(connected[1], program.State().ToolboxState.Electronics.Selected);
                // A null from the setup type's controller resolver shows that no controller is
                // kept for the disconnected setup's id.
                Assert.Null(program.Resolve<IPlatformContextResolver>().Resolve<IDeviceControllerResolver>(connected[0].Properties.Type).Get(connected[0].Id));
            }
            finally
            {
                // Runs even when an assertion fails, so the next test sees no producers.
                SystemList.Instance.Clear();
            }
        }
    }
}
