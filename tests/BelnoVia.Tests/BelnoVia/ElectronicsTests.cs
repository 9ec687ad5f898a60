using System.Linq;
using System.Threading.Tasks;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Redux.Actions;
using EvmeVo.Services;
using Unity;
using Xunit;

namespace BelnoVia.Tests.BelnoVia
{
    [Collection("Core loader")]
    public class ElectronicsTests
    {
        [Fact]
        public async Task AddElectronicsDialogListsTheElectronicsFoundAndConnectsTheChosenOneUnderAUniqueName()
        {
            var program = Program.Start();
            var dialog = program.Resolve<IAddElectronicsDialogViewExecutor>();

            // The finished flag is cleared before the search and set after it, as the dialog does
            // around a search.
            dialog.SearchComportFinished(false);
            await dialog.SearchComPorts();
            dialog.SearchComportFinished(true);

            // All five dummy electronics of development mode are found.
            Assert.Equal(5, dialog.Model.ComPorts.Count);
            Assert.True(dialog.Model.IsComportsSearchFinished);

            // ElectronicsViewExecutor.AddElectronic connects the choice and lists it; a second
            // search finds a second board of the same name.
            var manager = program.Resolve<IElectronicsManager>();
            // The first MR-E-2 comes from the dialog's list, the second from a new search. Both
            // carry the name DVLP1234, so the second one gets " (2)" appended.
            foreach (var ports in new[] {dialog.Model.ComPorts, manager.GetAvailablePorts()})
            {
                var board = ports.First(port => port.ElectronicItem.Properties.Type.Type == "MR-E-2");
                program.Store().Dispatch(new AddElectronicAction(manager.Connect(board)));
            }

            Assert.Equal(new[] {"DVLP1234", "DVLP1234 (2)"}, program.State().ToolboxState.Electronics.List.Select(electronic => electronic.Id.Name));
        }
    }
}
