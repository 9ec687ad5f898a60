/*
 * Backs the recovery widget: it lists DFU devices and electronic types, and its command asks the
 * view executor to recover the selected device. State flows from the executor's model into the
 * properties in OnViewExecutorChange, while choosing an electronic type flows back through
 * ChangeElectronicType. DFU devices are loaded when the widget is registered and again each time
 * it is reopened.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using GeneralModuleUi.Mvvm.Module;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Dto;
using Prism.Commands;

namespace BelnoVia.Mvvm.ViewModel
{
    public class RecoveryWidgetViewModel : AbstractPlatformWidgetViewModel<
        IRecoveryWidgetViewExecutor
        , RecoveryWidgetModel, RecoveryWidgetViewModel
    >
    {
        private ObservableCollection<DfuDevice> _dfuDevices = new ObservableCollection<DfuDevice>();
        private DfuDevice _selectedDfuDevice;

        private bool _recoverEnabled;

        public RecoveryWidgetViewModel()
        {
            // Passes the selection as it stands when the command runs, null included. The command
            // has no can-execute check, so RecoverEnabled only matters where the view binds it.
            RecoverDeviceCommand = new DelegateCommand(
                () => { ViewExecutorModule.RecoverDevice(_selectedDfuDevice); });
        }

        public ICommand RecoverDeviceCommand { get; set; }

        public override void OnViewExecutorChange(RecoveryWidgetModel model)
        {
            if (model == null)
            {
                return;
            }

            // ObservableCollection does not override Equals, so this compares references: any new
            // collection from the model replaces the bound one, even when it holds the same
            // devices.
            if (!DfuDevices.Equals(model.DfuDevices))
            {
                DfuDevices = model.DfuDevices;
            }

            if (SelectedDfuDevice != model.SelectedDfuDevice)
            {
                SelectedDfuDevice = model.SelectedDfuDevice;
            }

            if (RecoverEnabled != model.RecoverEnabled)
            {
                RecoverEnabled = model.RecoverEnabled;
            }

            if (SelectedElectronicType != model.ElectronicType)
            {
                SelectedElectronicType = model.ElectronicType;
            }
        }

        private string _selectedElectronicType;

        public string SelectedElectronicType
        {
            get => _selectedElectronicType;
            set
            {
                // This also runs when the model supplies a new type, so a model update is passed
                // back to ChangeElectronicType as well.
                if (SelectedElectronicType != value)
                {
                    SetProperty(ref _selectedElectronicType, value);
                    ViewExecutorModule.ChangeElectronicType(value);
                }
            }
        }

        /// <summary>
        /// Builds a new collection from GetElectronicTypes on every read and raises no change
        /// notification of its own.
        /// </summary>
        public ObservableCollection<string> ElectronicTypes
            =>
                new ObservableCollection<string>(ViewExecutorModule.GetElectronicTypes());

        public ObservableCollection<DfuDevice> DfuDevices
        {
            get => _dfuDevices;
            set => SetProperty(ref _dfuDevices, value);
        }

        public bool RecoverEnabled
        {
            get => _recoverEnabled;
            set => SetProperty(ref _recoverEnabled, value);
        }

        public override void PostRegistration()
        {
            ViewExecutorModule.LoadDfuDevices();
        }

        public override void PostReopenWidget()
        {
            ViewExecutorModule.LoadDfuDevices();
        }

        public DfuDevice SelectedDfuDevice
        {
            get => _selectedDfuDevice;
            set => SetProperty(ref _selectedDfuDevice, value);
        }
    }
}
