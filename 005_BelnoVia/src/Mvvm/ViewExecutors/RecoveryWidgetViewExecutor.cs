/*
 * Drives the device recovery widget. The user picks an electronic type, and the widget lists the
 * DFU devices reported by the update utility that supports that type. Recovering a chosen device
 * runs in the background, and success is judged by comparing counts of available ports and DFU
 * devices before and after the recovery call. Each model change is pushed to the view through
 * PropagateModelChange, and the recover button stays disabled while a run is in progress.
 */
using System.Linq;
using BelnoVia.Dto;
using GeneralModuleUi.Mvvm.Module.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using BelnoVia.Mvvm.Models;
using BelnoVia.Resources.Localization;
using BelnoVia.Services;
using EvmeVo.Services;
using OptoProductModuleApi.Dtos;
using CylaTo.Module;
using Unity;

namespace BelnoVia.Mvvm.ViewExecutors {
    public class RecoveryWidgetViewExecutor : AbstractWidgetViewExecutor<RecoveryWidgetModel>, IRecoveryWidgetViewExecutor{
        private IElectronicsManager _electronicsManager;
        private IPlatformContextResolver _contextResolver;

        [Dependency]
        public IPlatformContextResolver PlatformContextResolver {
            set { _contextResolver = value; }
        }

        [Dependency]
        public IElectronicsManager ElectronicsManager {
            set { _electronicsManager = value; }
        }

        /// <summary>
        /// The last entry, "NoElectronic", matches the default type set in PostConstructor and the
        /// value that makes RecoverDevice return without doing anything.
        /// </summary>
        public List<string> GetElectronicTypes() {
            return new List<string> { "MR-E-2", "XPR-Driver", "ICC-4C", "NoElectronic" };
        }

        private IUpdateUtility GetSupportedUpdateManager() {
            // SingleOrDefault yields null when no registered utility supports the current type and
            // throws if more than one does, so callers must handle a null result.
            return _contextResolver.ResolveAll<IUpdateUtility>().SingleOrDefault(updateManager => updateManager.IsSupportedRequiredUpdateManager(Model.ElectronicType));
        }

        public override void PostConstructor() {
            const string NO_ELECTRONIC = "NoElectronic";
            // Menu item id 1 is the reload entry that ExecuteMenuItem maps to LoadDfuDevices; the
            // model starts with an empty DFU device collection and the "NoElectronic" type.
            Model = new RecoveryWidgetModel(new[] {
                new ActionButtonContextMenuItem(Localization.ReloadDevices, 1)
            }, new ObservableCollection<DfuDevice>(), null, true, NO_ELECTRONIC);
        }

        public override void ExecuteMenuItem(int actionItemId) {
            if (actionItemId == 1) {
                LoadDfuDevices();
            }
        }

        public void ChangeElectronicType(string electronicType) {
            Model.ElectronicType = electronicType;
            PropagateModelChange(Model);
            LoadDfuDevices();
        }

        public void LoadDfuDevices() {
            // If no update utility supports the type, or the utility returns null, the list
            // becomes empty and the selection null; otherwise the first device is preselected.
            var dfuDevices = GetSupportedUpdateManager()?.GetDfuDevices();
            Model.DfuDevices = dfuDevices==null ? new ObservableCollection<DfuDevice>() : new ObservableCollection<DfuDevice>(dfuDevices);
            Model.SelectedDfuDevice = Model.DfuDevices.FirstOrDefault();
            PropagateModelChange(Model);
        }

        public void RecoverDevice(DfuDevice selectedDfuDevice) {
            if (Model.ElectronicType == "NoElectronic") {
                return;
            }

            if (selectedDfuDevice != null) {
                Model.RecoverEnabled = false;
                PropagateModelChange(Model);
                // Recovery runs on a worker thread. The finally block re-enables the recover
                // button whether the attempt succeeded, failed or threw.
                Task.Run(() => {
                    try {
                        var portsBeforeRecover = GetDevicesStatus(out var dfuDevicesBeforeRecover);
                        var updateManager = GetSupportedUpdateManager();
                        if (updateManager != null && updateManager.GetDeviceFromDfuMode(selectedDfuDevice)) {
                            // Waits 1.5 seconds after a successful call before counting ports and
                            // DFU devices again for the comparison.
                            Thread.Sleep(1500);
                            var portsAfterRecover = GetDevicesStatus(out var dfuDevicesAfterRecover);
                            CheckRecoveryResults(portsBeforeRecover, portsAfterRecover, dfuDevicesBeforeRecover, dfuDevicesAfterRecover);
                        } else {
                            ShowNotification(Localization.FailedDeviceRecovery, ENotificationType.Error, 5000);
                        }
                        LoadDfuDevices();
                    } catch {
                        ShowNotification(Localization.FailedDeviceRecovery, ENotificationType.Error, 5000);
                    } finally {
                        Model.RecoverEnabled = true;
                        PropagateModelChange(Model);
                    }
                });
            }
        }

        /// <summary>
        /// Failure is reported if either count is unchanged. Success needs exactly one more port
        /// and one fewer DFU device, for example ports 3 to 4 and DFU devices 2 to 1. Other
        /// changes, such as ports 3 to 5 with DFU devices 2 to 1, show neither notification.
        /// </summary>
        private void CheckRecoveryResults(int portsBeforeRecover, int portsAfterRecover, int dfuDevicesBeforeRecover, int dfuDevicesAfterRecover) {
            if (portsBeforeRecover.Equals(portsAfterRecover) || dfuDevicesBeforeRecover.Equals(dfuDevicesAfterRecover)) {
                ShowNotification(Localization.FailedDeviceRecovery, ENotificationType.Error, 5000);
            }
            if (portsBeforeRecover.Equals(portsAfterRecover - 1) && dfuDevicesBeforeRecover.Equals(dfuDevicesAfterRecover + 1)) {
                ShowNotification(Localization.SuccessDeviceRecovery, ENotificationType.Success, 5000);
            }
        }

        /// <summary>
        /// Returns the port count and passes the DFU device count out; used both before and after
        /// recovery.
        /// </summary>
        private int GetDevicesStatus(out int dfuDevices) {
            // A missing update utility or a null device list counts as zero DFU devices.
            var ports = _electronicsManager.GetAvailablePorts().Count();
            dfuDevices = GetSupportedUpdateManager()?.GetDfuDevices()?.Count() ?? 0;
            return ports;
        }
    }
}
