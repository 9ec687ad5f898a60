using System.Collections.Immutable;
using System.Windows.Input;
using GeneralModuleUi.Mvvm;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Redux.State;
using BelnoVia.Resources.Localization;
using EvmeVo.Dtos;
using Prism.Commands;

namespace BelnoVia.Mvvm.ViewModel
{
    /// <summary>
    /// Searches the serial ports, the network and the setups when it opens, and returns the
    /// electronic or setup chosen; nothing when it is cancelled.
    /// </summary>
    public class AddElectronicsDialogViewModel : AbstractDialogViewModel<IAddElectronicsDialogViewExecutor, AddElectronicsDialogModel, ReduxState>,
        IReturnValueDialog<ElectronicSelectionResult>
    {
        private ImmutableList<DeviceDetailDto> _deviceDetails;
        private ImmutableList<EthernetDeviceDetailDto> _ethernetDeviceDetails;
        private ImmutableList<SetupDetailDto> _setupList;
        private bool _isSearchFinished;
        private object _selected;

        public AddElectronicsDialogViewModel()
        {
            // The selection is cleared before closing, so Result is null after a cancel.
            CancelCommand = new RelayDialogCommand(window =>
            {
                Selected = null;
                CloseCommand.Execute(window);
            });
        }

        public override string Title => Localization.AddElectronics_Title;

        public ICommand CancelCommand { get; }

        public ImmutableList<DeviceDetailDto> DeviceDetails
        {
            get => _deviceDetails;
            set => SetProperty(ref _deviceDetails, value);
        }

        public ImmutableList<EthernetDeviceDetailDto> EthernetDeviceDetails
        {
            get => _ethernetDeviceDetails;
            set => SetProperty(ref _ethernetDeviceDetails, value);
        }

        public ImmutableList<SetupDetailDto> SetupList
        {
            get => _setupList;
            set => SetProperty(ref _setupList, value);
        }

        public bool IsSearchFinished
        {
            get => _isSearchFinished;
            set => SetProperty(ref _isSearchFinished, value);
        }

        /// <summary>The serial device, network device or setup chosen.</summary>
        public object Selected
        {
            get => _selected;
            set => SetProperty(ref _selected, value);
        }

        /// <summary>
        /// The field matching the type of Selected is set and the others are null; a selection of
        /// any other type still gives a result, with all three null.
        /// </summary>
        public ElectronicSelectionResult Result => Selected == null
            ? null
            : new ElectronicSelectionResult(Selected as DeviceDetailDto, Selected as EthernetDeviceDetailDto, Selected as SetupDetailDto);

        /// <summary>
        /// The setups are searched among the devices found, so the device searches come first.
        /// </summary>
        public override async void OnDialogOpen()
        {
            // Cleared on every open, so a choice from an earlier opening isn't returned.
            Selected = null;
            // Both flags are reset first, so the view shows searching until each stage ends.
            ViewExecutor.SearchFinished(false);
            ViewExecutor.SearchComportFinished(false);
            await ViewExecutor.SearchComPorts();
            // The serial results are flagged finished before the network and setup searches start.
            ViewExecutor.SearchComportFinished(true);
            await ViewExecutor.SearchEthernetDevices();
            await ViewExecutor.SearchSetups();
            ViewExecutor.SearchFinished(true);
        }

        /// <summary>
        /// Copies the dialog state from the store into the bound properties; nothing is kept that
        /// the store doesn't hold.
        /// </summary>
        protected override void OnViewExecutorChange(AddElectronicsDialogModel model)
        {
            DeviceDetails = model.ComPorts;
            EthernetDeviceDetails = model.EthernetDevices;
            SetupList = model.Setups;
            IsSearchFinished = model.IsSearchFinished;
        }
    }
}
