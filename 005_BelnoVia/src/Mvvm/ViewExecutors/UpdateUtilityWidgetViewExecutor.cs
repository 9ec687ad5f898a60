/*
 * Drives a firmware-update widget. It builds a model with context-menu actions, chooses an
 * IUpdateUtility from the ones resolved through the platform context, and runs the update on a
 * BackgroundWorker. In normal mode the device is reached through its controller: port polling is
 * paused, the device is switched into update mode, and afterwards it is reconnected and polling
 * restarted. Direct DFU mode is chosen when the electronic type matches the not-required
 * placeholder; the user then picks a supported electronic and a listed DFU device, and no port is
 * touched. UpdateFirmware validates the file and driver and marks the update as in progress.
 * DoUpdate runs on the worker and sets _reconnect, and FinishUpdating reads _reconnect to decide
 * on reconnection and then resets the model. Each model change is followed by
 * PropagateModelChange.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using BelnoVia.Dto;
using BelnoVia.Mvvm.Models;
using BelnoVia.Resources.Localization;
using Localization = BelnoVia.Resources.Localization.Localization;
using BelnoVia.Services;
using BelnoVia.Utils;
using EvmeVo;
using EvmeVo.Services;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using CylaTo.Module;
using Unity;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public class UpdateUtilityWidgetViewExecutor : AbstractWidgetViewExecutor<UpdateUtilityWidgetModel>,
        IUpdateUtilityWidgetViewExecutor
    {

        // Fields / Dependencies

        private ElectronicType _electronicType;
      
        /// <summary>
        /// Menu action ids matched in ExecuteMenuItem. RefreshButtonId is only added to the menu in
        /// direct DFU mode.
        /// </summary>
        private const int UpdateFirmwareId = 0;

        private const int RefreshButtonId = 1;

        private const int AskToInstallDriverId = 2;

        private IPlatformContextResolver _platformContextResolver;

        private IConnectionManager _connectionManager;

        /// <summary>
        /// Set to true at the start of each DoUpdate and to false only when the final status is
        /// NoDfuDevice; FinishUpdating reads it.
        /// </summary>
        private bool _reconnect = true;

        // Other

        public ElectronicType ElectronicType
        {
            get => _electronicType;
            set
            {
                _electronicType = value;
                // The model shows the subtype when there is one. Example: a type with a null
                // SubType shows its Type.
                Model.ElectronicType = value.SubType ?? value.Type;
                PropagateModelChange(Model);
            }
        }

        [Dependency]
        public IPlatformContextResolver PlatformContextResolver { set => _platformContextResolver = value; }

        [Dependency]
        public IConnectionManager ConnectionManager { set => _connectionManager = value; }

        /// <summary>
        /// Flattens the names from every resolved utility; duplicates are kept.
        /// </summary>
        private List<string> GetAllSupportedDevices()
        {
            var updateUtilities = GetAllUpdateUtilities();
            var allSupportedDevices = new List<string>();
            foreach (var updateUtility in updateUtilities)
            {
                allSupportedDevices.AddRange(updateUtility.GetSupportedElectronic());
            }

            return allSupportedDevices;
        }

        private IList<IUpdateUtility> GetAllUpdateUtilities()
        {
            return _platformContextResolver.ResolveAll<IUpdateUtility>();
        }

        /// <summary>
        /// Direct mode matches by the electronic name the user chose, and normal mode matches by
        /// the widget's ElectronicId. The result is null when no utility matches, and
        /// SingleOrDefault throws when more than one does.
        /// </summary>
        private IUpdateUtility GetSupportedUpdateManager ()
        {
            if (Model.IsDfuDirectUpdating)
            {
                return GetAllUpdateUtilities()
                    .SingleOrDefault(updateManager =>
                        updateManager.GetSupportedElectronic().Contains(Model
                            .SelectedSupportedElectronic));
            }

            return _platformContextResolver.ResolveAll<IUpdateUtility>()
                .SingleOrDefault(updateManager =>
                    updateManager.IsSupportedRequiredUpdateManager(WidgetId.ElectronicId));
        }

        public override void PostConstructor()
        {
            Model = new UpdateUtilityWidgetModel(
                new[]
                {
                    new ActionButtonContextMenuItem(Localization.UpdateFirmware, UpdateFirmwareId),
                    new ActionButtonContextMenuItem(Localization.InstallFwDriver, AskToInstallDriverId)
                },
                isDfuDirectUpdating: false,
                "",
                "",
                true,
                Visibility.Hidden,
                new List<string>(),
                null,
                null,
                new List<DfuDevice>()
            );
        }

        /// <summary>
        /// Ids other than the three constants are ignored.
        /// </summary>
        public override void ExecuteMenuItem(int actionItemId)
        {
            switch (actionItemId)
            {
                case UpdateFirmwareId:
                    UpdateFirmware();
                    break;
                case RefreshButtonId:
                    ReloadDevices();
                    break;
                case AskToInstallDriverId:
                    AskToInstallDriver();
                    break;
            }
        }

        private void ReloadDevices()
        {
            // With no manager for the electronic there are no devices to list.
            Model.DfuDevices = GetSupportedUpdateManager()?.GetDfuDevices().ToList() ?? new List<DfuDevice>();
            PropagateModelChange(Model);
        }

        public void UpdateFirmware()
        {
            // Check possibility of Update
            if (CheckFilePath() || !CheckDriverAvailable())
            {
                return;
            }

            // IsUpdateNotInProgress and the warning visibility are set back in FinishUpdating.
            Model.IsUpdateNotInProgress = false;
            Model.UpdateWarningMessageVisibility = Visibility.Visible;
            PropagateModelChange(Model);

            // Polling is paused only in normal mode; FinishUpdating or ReconnectToPort restarts
            // it.
            if (!Model.IsDfuDirectUpdating)
            {
                _connectionManager.PausePollingPort(WidgetId.ElectronicId);
            }
            
            CreateUpdateWorker();
        }

        private void CreateUpdateWorker()
        {
            // DoWork runs on a thread-pool thread. RunWorkerCompleted is raised through the
            // synchronization context captured when RunWorkerAsync is called.
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += DoUpdate;
            backgroundWorker.RunWorkerCompleted += FinishUpdating;
            backgroundWorker.RunWorkerAsync();
        }

        private bool CheckFilePath()
        {
            if (string.IsNullOrEmpty(Model.Path))
            {
                ShowNotification(Localization.DfuUpdateFileMissingError, ENotificationType.Error);
                return true;
            }

            // The file check is left to the selected utility, so each utility decides what counts
            // as an existing file.
            if (!GetSupportedUpdateManager().CheckIfFileExists(Model.Path))
            {
                ShowNotification(Localization.FileNotExistError, ENotificationType.Error);
                return true;
            }

            return false;
        }

        private void DoUpdate(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; the switch to update mode happens only in normal mode.
            if (!Model.IsDfuDirectUpdating)
            {
                SwitchDeviceToFwUpdateMode();
            }

            _reconnect = true;

            var result = GetSupportedUpdateManager()?.UpdateFirmware(Model.Path, WidgetId.ElectronicId, Model.SelectedDfuDevice);
            // On NoDfuDevice the warning is hidden and the power-cycle prompt blocks until the
            // user confirms; then the update is tried once more. If the second try also returns
            // NoDfuDevice, _reconnect becomes false.
            if (result == EUpdateStatus.NoDfuDevice)
            {
                Model.UpdateWarningMessageVisibility = Visibility.Hidden;
                PropagateModelChange(Model);
                ShowPowerCycleMessage(result);
                Model.UpdateWarningMessageVisibility = Visibility.Visible;
                PropagateModelChange(Model);
                result = GetSupportedUpdateManager()?.UpdateFirmware(Model.Path, WidgetId.ElectronicId, Model.SelectedDfuDevice);
            }

            switch (result)
            {
                case EUpdateStatus.UpdateSuccess:
                    ShowNotification(Localization.UpdateSuccess, ENotificationType.Success);
                    break;
                case EUpdateStatus.FilePathMissingError:
                    ShowNotification(Localization.DfuUpdateFileMissingError, ENotificationType.Error);
                    break;
                case EUpdateStatus.NoDfuDevice:
                    ShowNotification(Localization.NoDfuDeviceError, ENotificationType.Error);
                    _reconnect = false;
                    break;
                case EUpdateStatus.UpdateError:
                    ShowNotification(Localization.UpdateFailed, ENotificationType.Error);
                    break;
                case EUpdateStatus.FileNotExistError:
                    ShowNotification(Localization.FileNotExistError, ENotificationType.Error);
                    break;
                default:
                    // A null result, when no utility matches, also lands here. The exception
                    // reaches FinishUpdating as e.Error, which shows UpdateFailed.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void ShowPowerCycleMessage(EUpdateStatus? result)
        {
            // The prompt appears when the type or subtype is in the power-cycle list, or when the
            // status is NoDfuDevice.
            if (OptoProductConstants.PowerCycleRequiringTypes.Contains(ElectronicType.Type) ||
                OptoProductConstants.PowerCycleRequiringTypes.Contains(ElectronicType.SubType) ||
                result == EUpdateStatus.NoDfuDevice)
            {
                // Marshalled to the UI thread because DoUpdate calls this from the worker. Invoke
                // blocks the worker until the box is closed.
                Application.Current.Dispatcher?.Invoke(() =>
                {
                    MessageBox.Show(Application.Current.MainWindow ?? throw new InvalidOperationException(),
                        Localization.UpdateUtility_PowerCycleNeeded_Message,
                        Localization.UpdateUtility_PowerCycleNeeded_Header, MessageBoxButton.OK);
                });
            }
        }

        private void SwitchDeviceToFwUpdateMode()
        {
            var controller = _platformContextResolver.Resolve<IDeviceControllerResolver>(_electronicType)
                .Get(WidgetId.ElectronicId);
            if (!GetSupportedUpdateManager().SwitchDeviceToFwUpdateMode(controller))
                ShowNotification(Localization.PortClosedError, ENotificationType.Error);
        }

        /// <summary>
        /// Runs after DoWork has ended, including when DoWork threw an exception.
        /// </summary>
        private void FinishUpdating(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ShowNotification(Localization.UpdateFailed, ENotificationType.Error);
            }

            // When no reconnect will be tried, normal mode restarts polling here.
            if (!_reconnect && !Model.IsDfuDirectUpdating)
            {
                _connectionManager.RestartPollingPort(WidgetId.ElectronicId);
            }

            // The first reconnect attempt shows no notifications. If it fails, the power-cycle
            // prompt appears and a second attempt reports its own errors.
            if (_reconnect && !ReconnectToPort(false))
            {
                ShowPowerCycleMessage(EUpdateStatus.UpdateError);
                if (ReconnectToPort(true))
                {
                    ShowNotification(Localization.ReconnectSuccess, ENotificationType.Success);
                }
            }

            Model.IsUpdateNotInProgress = true;
            Model.UpdateWarningMessageVisibility = Visibility.Hidden;
            PropagateModelChange(Model);
        }

        private bool ReconnectToPort(bool showNotifications)
        {
            // Direct mode has no port, so it counts as reconnected.
            if (Model.IsDfuDirectUpdating)
            {
                return true;
            }

            var controller = _platformContextResolver.Resolve<IDeviceControllerResolver>(_electronicType)
                .Get(WidgetId.ElectronicId);
            // Polling restarts only after both Reconnect and PostUpdate succeed.
            if (controller.Reconnect())
            {
                if (!GetSupportedUpdateManager().PostUpdate(controller))
                {
                    if (showNotifications)
                    {
                        ShowNotification(Localization.PortClosedError, ENotificationType.Error);
                    }

                    return false;
                }
            }
            else
            {
                if (showNotifications)
                {
                    ShowNotification(Localization.ReconnectingFailed, ENotificationType.Error);
                }

                return false;
            }

            _connectionManager.RestartPollingPort(WidgetId.ElectronicId);

            return true;
        }



        public void BrowseFiles()
        {
            var filePath = GetSupportedUpdateManager()?.GetUpdateFilePath();

            if (filePath != null)
            {
                Model.Path = filePath;
                PropagateModelChange(Model);
            }
        }

        public void SetElectronicType(ElectronicType electronicType)
        {
            ElectronicType = electronicType;
            Model.IsDfuDirectUpdating = false;

            // Choosing the placeholder electronic switches to direct DFU mode. It appends the
            // Reload menu item, lists the supported electronics, selects the first one and loads
            // its DFU devices.
            if (electronicType.Type == OptoProductConstants.ElectronicNotRequiredWidget.Properties.Type.Type)
            {
                Model.IsDfuDirectUpdating = true;

                Model.ActionList = Model.ActionList
                    .Add(new ActionButtonContextMenuItem(Localization.ReloadDevices, RefreshButtonId));

                Model.SupportedDevices = GetAllSupportedDevices();
                Model.SelectedSupportedElectronic = Model.SupportedDevices.FirstOrDefault();
                ReloadDevices();
                
                PropagateModelChange(Model);
                return;
            }

            // In normal mode a missing matching utility is reported right away.
            if (GetSupportedUpdateManager() == null)
            {
                ShowNotification(Localization.UpdateNotSupported, ENotificationType.Error);
            }
        }

        public void SetSelectedElectronic(string value)
        {
            Model.SelectedSupportedElectronic = value;
            ReloadDevices();
            PropagateModelChange(Model);
        }

        public void SetSelectedDfuDevice(DfuDevice value)
        {
            Model.SelectedDfuDevice = value;
            PropagateModelChange(Model);
        }

        public bool CheckDriverAvailable ()
        {
            bool isDriverAvailable = GetDriverPresence();

            // Returns true when the driver is found, or when the user agrees to install it, once
            // the installer process has exited.
            if (!isDriverAvailable && AskToInstallDriver())
            {
                return true;
            }

            return isDriverAvailable;
        }

        private bool AskToInstallDriver ()
        {
            // The modal box blocks the calling thread until the user answers.
            if (MessageBox.Show(Localization.InstallFwDriverQuestion, Localization.FwDriverMissing, MessageBoxButton.YesNo) ==
                MessageBoxResult.Yes)
            {
                InstallDriver();
                return true;
            }

            return false;
        }

        private void InstallDriver()
        {
            try
            {
                // Verb "runas" asks for elevation. WaitForExit blocks until the script ends. Any
                // exception from Start or WaitForExit is swallowed, so AskToInstallDriver still
                // returns true.
                var process = new Process
                {
                    StartInfo =
                    {
                        WindowStyle = ProcessWindowStyle.Normal, FileName = ".\\UpdateUtility\\DFU_Driver\\STM32Bootloader.bat", Verb = "runas"
                    }
                };

                process.Start();
                process.WaitForExit();
            }
            catch
            {
                // ignored
            }
        }

        private bool GetDriverPresence()
        {
            // The driver counts as present when the driver store under the system folder holds a
            // directory whose name starts with the given prefix.
            var systemRootDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            var driverDirectory = new DirectoryInfo(systemRootDirectoryPath + "\\DriverStore\\FileRepository");
            return driverDirectory.GetDirectories().Any(dir => dir.Name.StartsWith("stm32bootloader"));
        }
    }
}
