/*
 * Backs the firmware update widget: its commands hand browsing and updating to the view executor,
 * and OnViewExecutorChange copies each model field into a bindable property only when it differs.
 * The two selection setters report changes back to the executor, so selections made in the view
 * and those arriving from the model both reach SetSelectedElectronic and SetSelectedDfuDevice. On
 * registration the widget first checks the driver and then passes its ElectronicType to the
 * executor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GeneralModuleUi.Mvvm.Module;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Dto;
using Prism.Commands;

namespace BelnoVia.Mvvm.ViewModel
{
    public class UpdateUtilityWidgetViewModel : AbstractPlatformWidgetViewModel<
        IUpdateUtilityWidgetViewExecutor
        , UpdateUtilityWidgetModel, UpdateUtilityWidgetViewModel
    >
    {
        private string _filePath;
        private string _electronicTypeName;

        /// <summary>
        /// The model does not set this directly; it is derived from IsUpdateNotInProgress in
        /// OnViewExecutorChange.
        /// </summary>
        private Visibility _updateInProgressVisibility;
        private bool _isUpdateNotInProgress;

        private bool _isUpdateEnabled;

        private Visibility _updateWarningMessageVisibility;
        private bool _isDfuDirectUpdating;
        private string _selectedSupportedElectronic;
        private List<string> _supportedDevices;
        private List<DfuDevice> _dfuDevices;
        private DfuDevice _selectedDfuDevice;

        public ICommand UpdateFirmwareCommand { get; set; }
        public ICommand BrowseFilesCommand { get; set; }

        public UpdateUtilityWidgetViewModel()
        {
            // Both commands carry no arguments and have no can-execute check; IsUpdateEnabled is
            // not consulted here.
            UpdateFirmwareCommand = new DelegateCommand(
                () => { ViewExecutorModule.UpdateFirmware(); });
            BrowseFilesCommand = new DelegateCommand(
                () => { ViewExecutorModule.BrowseFiles(); });
        }

        public string FilePath
        {
            get => _filePath;
            set => SetProperty(ref _filePath, value);
        }

        public string ElectronicTypeName
        {
            get => _electronicTypeName;
            set => SetProperty(ref _electronicTypeName, value);
        }

        public Visibility UpdateInProgressVisibility
        {
            get => _updateInProgressVisibility;
            set => SetProperty(ref _updateInProgressVisibility, value);
        }

        public bool IsUpdateNotInProgress
        {
            get => _isUpdateNotInProgress;
            set => SetProperty(ref _isUpdateNotInProgress, value);
        }

        public override void PostRegistration()
        {
            ViewExecutorModule.CheckDriverAvailable();
            // ElectronicType is the widget's own value, separate from ElectronicTypeName, which
            // comes from the model.
            ViewExecutorModule.SetElectronicType(ElectronicType);
        }

        public bool IsUpdateEnabled
        {
            get => _isUpdateEnabled;
            set => SetProperty(ref _isUpdateEnabled, value);
        }

        public override void OnViewExecutorChange(UpdateUtilityWidgetModel model)
        {
            if (model == null)
            {
                return;
            }

            if (IsDfuDirectUpdating != model.IsDfuDirectUpdating)
            {
                IsDfuDirectUpdating = model.IsDfuDirectUpdating;
            }

            // Lists are compared element by element, so a new list with the same entries keeps the
            // current binding, and a null list on this side is replaced on the first sync. Each
            // list is assigned before its selection, here and for DfuDevices below, so the list is
            // in place when its selection changes.
            if (SupportedDevices == null || !SupportedDevices.SequenceEqual(model.SupportedDevices))
            {
                SupportedDevices = model.SupportedDevices;
            }

            if (SelectedSupportedElectronic != model.SelectedSupportedElectronic)
            {
                // This goes through the setter, so a selection from the model is also passed back
                // to SetSelectedElectronic.
                SelectedSupportedElectronic = model.SelectedSupportedElectronic;
            }

            if (DfuDevices == null || !DfuDevices.SequenceEqual(model.DfuDevices))
            {
                DfuDevices = model.DfuDevices;
            }

            if (SelectedDfuDevice != model.SelectedDfuDevice)
            {
                SelectedDfuDevice = model.SelectedDfuDevice;
            }

            if (FilePath != model.Path)
            {
                FilePath = model.Path;
            }

            // Visibility follows the flag only when the flag changes: true gives Hidden and false
            // gives Visible. Both start at their defaults, false and Visible, which already match,
            // so a first model value of false needs no update.
            if (IsUpdateNotInProgress != model.IsUpdateNotInProgress)
            {
                IsUpdateNotInProgress = model.IsUpdateNotInProgress;
                UpdateInProgressVisibility = IsUpdateNotInProgress ? Visibility.Hidden : Visibility.Visible;
            }

            if (UpdateWarningMessageVisibility != model.UpdateWarningMessageVisibility)
            {
                UpdateWarningMessageVisibility = model.UpdateWarningMessageVisibility;
            }

            if (ElectronicTypeName != model.ElectronicType)
            {
                ElectronicTypeName = model.ElectronicType;
            }
        }

        public List<DfuDevice> DfuDevices
        {
            get => _dfuDevices;
            set => SetProperty(ref _dfuDevices, value);
        }

        public DfuDevice SelectedDfuDevice
        {
            get => _selectedDfuDevice;
            set
            {
                // SetProperty reports whether the value changed, so the executor is told only of
                // real changes and an equal value from the model is not echoed back.
                if (SetProperty(ref _selectedDfuDevice, value))
                {
                    ViewExecutorModule.SetSelectedDfuDevice(value);
                }
            }
        }

        public string SelectedSupportedElectronic
        {
            get => _selectedSupportedElectronic;
            set
            {
                if (SetProperty(ref _selectedSupportedElectronic, value))
                {
                    ViewExecutorModule.SetSelectedElectronic(value);
                }
            }
        }

        public List<string> SupportedDevices
        {
            get => _supportedDevices;
            set => SetProperty(ref _supportedDevices, value);
        }

        public bool IsDfuDirectUpdating
        {
            get => _isDfuDirectUpdating;
            set => SetProperty(ref _isDfuDirectUpdating, value);
        }

        public Visibility UpdateWarningMessageVisibility
        {
            get => _updateWarningMessageVisibility;
            set => SetProperty(ref _updateWarningMessageVisibility, value);
        }
    }
}
