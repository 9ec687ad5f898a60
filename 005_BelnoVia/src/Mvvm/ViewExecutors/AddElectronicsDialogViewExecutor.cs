/*
 * Runs the searches for the add-electronics dialog and dispatches each result as an action. The
 * three searches cover COM ports, Ethernet devices, and setups. SearchSetups reads the ports and
 * devices currently held in the model, so it works from whatever the earlier searches left there.
 * Two further methods only dispatch the search-finished flags.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GeneralModuleUi.Mvvm.Platform;
using GeneralModuleUi.Redux;
using Unity;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.Selectors;
using BelnoVia.Redux.State;
using EvmeVo.Dtos;
using EvmeVo.Services;


namespace BelnoVia.Mvvm.ViewExecutors
{
    public class AddElectronicsDialogViewExecutor : AbstractViewExecutor<IAddElectronicsDialogSelector,
        AddElectronicsDialogModel, ReduxState>, IAddElectronicsDialogViewExecutor
    {
        [Dependency]
        public IElectronicsManager ElectronicsManager { private get; set; }

        protected override object GetRelatedTreeParts(ReduxState state)
        {
            // Only the dialog state subtree is returned from the root state.
            return new
            {
                state.DialogState
            };
        }

        public async Task SearchComPorts()
        {
            // The port query runs on the thread pool, and ConfigureAwait(true) resumes on the
            // captured context before the result is dispatched.
            var comPorts = await Task.Run(() =>
            {
                return ElectronicsManager.GetAvailablePorts();
            }).ConfigureAwait(true);

            Dispatch(new SearchComPortsAction(comPorts));
        }

        public async Task SearchEthernetDevices()
        {
            var ethernetDevices = await ElectronicsManager.GetAvailableEthernetDevices();
            Dispatch(new SearchEthernetDevicesAction(ethernetDevices));
        }

        public async Task SearchSetups()
        {
            // The model collections are copied into lists at call time, so later model changes do
            // not affect this search.
            var setups = await ElectronicsManager
                    .GetAvailableSetups(Model.ComPorts.ToList(), Model.EthernetDevices.ToList());
            Dispatch(new SearchSetupsAction(setups));
        }

        public void SearchComportFinished(bool finished)
        {
            Dispatch(new IsSearchComPortsFinishedChangedAction(finished));
        }

        public void SearchFinished(bool finished)
        {
            Dispatch(new IsSearchFinishedChangedAction(finished));
        }
    }
}
