/*
 * Operations behind the add-electronics dialog: three asynchronous searches for COM ports,
 * Ethernet devices and setups, and two methods that record search completion, one for COM ports.
 * They correspond to the lists and flags in AddElectronicsDialogModel.
 */
using System.Threading.Tasks;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Holders;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewModel;
using BelnoVia.Redux;
using BelnoVia.Redux.Selectors;
using BelnoVia.Redux.State;
using EvmeVo.Services;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public interface IAddElectronicsDialogViewExecutor : IViewExecutor<AddElectronicsDialogModel>
    {
        void SearchFinished(bool finished);
        
        Task SearchComPorts();

        Task SearchEthernetDevices();

        Task SearchSetups();
        void SearchComportFinished(bool finished);
    }
}
