/*
 * Drives the toolbox's electronics list: it connects single devices or whole setups chosen in a
 * dialog, disconnects devices with their dependent setups and dashboard widgets, and keeps the
 * selection in step. Each change goes through the injected managers first and is then dispatched
 * as Redux actions, after which the product view is refreshed. Dialogs open through OpenDialog
 * with a ToggleShadowWindowAction, and their results come back through closure variables. Setups
 * list the ids of the devices they require, and disconnecting a device walks that link to tear
 * down every setup that names it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelnoVia.Dto;
using BelnoVia.Holders;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewModel;
using BelnoVia.Redux.Actions;
using BelnoVia.Resources.Localization;
using BelnoVia.Services;
using EvmeVo.Dtos;
using GeneralModuleUi.Mvvm.Platform;
using EvmeVo.Services;
using OptoProductModuleApi.Dtos;
using ElectronicsState = BelnoVia.Redux.State.ElectronicsState;
using IElectronicsSelector = BelnoVia.Redux.Selectors.IElectronicsSelector;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public class ElectronicsViewExecutor
            : AbstractAddRemoveWidgetViewExecutor<IElectronicsSelector, ElectronicsModel, Redux.State.ReduxState>,
            IElectronicsViewExecutor
    {
        /// <summary>
        /// Set only through the Unity-injected write-only properties below, so they stay null until
        /// the container has built this object.
        /// </summary>
        private IProductManager _productManager;
        private IProductViewExecutor _productViewExecutor;
        private IElectronicsManager _electronicsManager;

        [Unity.Dependency]
        public IElectronicsManager ElectronicsManager
        {
            set { _electronicsManager = value; }
        }

        [Unity.Dependency]
        public IProductViewExecutor ProductViewExecutor
        {
            set { _productViewExecutor = value; }
        }

        [Unity.Dependency]
        public IProductManager ProductManager
        {
            set { _productManager = value; }
        }

        [Unity.Dependency]
        public IContextResolverManager ContextResolverManager
        {
            set { }
        }

        /// <summary>
        /// Bundles the electronics list, both expanded flags and the selection into an anonymous
        /// object for the base class. Anonymous types compare by value across their properties, so
        /// two bundles built from the same four values are equal.
        /// </summary>
        protected override object GetRelatedTreeParts(Redux.State.ReduxState state)
        {
            return new
            {
                Electronics = state.ToolboxState.Electronics.List,
                ToolboxExpanded = state.ToolboxState.ToolboxProperties.Expanded,
                ElectronicsExpanded = state.ToolboxState.Electronics.Expanded,
                Selected = state.ToolboxState.Electronics.Selected
            };
        }

        /// <summary>
        /// The item's current name seeds the rename, and the factory turns the confirmed text into
        /// a RenameItemAction for this item.
        /// </summary>
        public void RenameSelectedElectronic(ElectronicItemState selectedElectronic)
        {
            RenameSelectedItem(selectedElectronic, selectedElectronic.Id.Name, Resources.Localization.Localization.Electronics,
                    newText => new RenameItemAction<ElectronicItemState>(selectedElectronic, newText));
        }

        /// <summary>
        /// A null result means nothing was chosen, and the method then does nothing. A setup takes
        /// precedence over a single device, and a COM port device is tried before an Ethernet one.
        /// </summary>
        public async Task AddElectronic()
        {
            ElectronicSelectionResult selectedElectronic = GetElectronicSelectionResult();

            if (selectedElectronic != null)
            {
                if (selectedElectronic.Setup != null)
                {
                    await ConnectSetup(selectedElectronic.Setup);
                }
                else
                {
                    ElectronicItemState connectedElectronics =
                            selectedElectronic.ComPortDevice != null
                                    ? _electronicsManager.Connect(selectedElectronic.ComPortDevice)
                                    : _electronicsManager.Connect(selectedElectronic.EthernetDevice);

                    // After a failed connect, the user is notified and Disconnect is still called
                    // on the device's item before returning, so nothing is dispatched.
                    if (connectedElectronics == null)
                    {
                        ShowNotification(string.Format(Resources.Localization.Localization.FailedToConnectElectronic,
                                        (selectedElectronic.ComPortDevice ?? (IConnectionInterfaceDeviceDetail) selectedElectronic.EthernetDevice).ElectronicItem.Id.Name),
                                ENotificationType.Error, 5000);

                        _electronicsManager.Disconnect(selectedElectronic.ComPortDevice != null
                                ? selectedElectronic.ComPortDevice.ElectronicItem
                                : selectedElectronic.EthernetDevice.ElectronicItem);

                        return;
                    }
                    await UpdateElectronicUi(connectedElectronics);
                }
            }
        }

        /// <summary>
        /// Both actions go out in one dispatch, so the store adds the item and receives it as the
        /// changed electronic together; the product view refreshes afterwards.
        /// </summary>
        private async Task UpdateElectronicUi(ElectronicItemState electronic)
        {
            await Dispatch(new AddElectronicAction(electronic), new ElectronicChangedAction(electronic));
            _productViewExecutor.RefreshProduct();
        }

        /// <summary>
        /// Connects a setup's members in a fixed order: COM devices, then Ethernet devices, then
        /// other devices, and only then the setup itself. The first failure stops the method, but
        /// members already connected stay connected and shown. Only the ids of COM and Ethernet
        /// devices are collected as the setup's required devices.
        /// </summary>
        private async Task ConnectSetup(SetupDetailDto devicePort)
        {
            List<EntityId> requiredElectronics = new List<EntityId>();

            foreach (DeviceDetailDto deviceDetail in devicePort.ComDevices)
            {
                ElectronicItemState connectedComDevice = _electronicsManager.Connect(deviceDetail);

                if (connectedComDevice == null)
                {
                    ShowNotification(Resources.Localization.Localization.FailedToConnect, ENotificationType.Error, 5000);

                    _electronicsManager.Disconnect(deviceDetail.ElectronicItem);

                    return;
                }

                requiredElectronics.Add(connectedComDevice.Id);

                await UpdateElectronicUi(connectedComDevice);
            }

            foreach (EthernetDeviceDetailDto etherDevicePort in devicePort.EthernetDevices)
            {
                ElectronicItemState connectedEtherDevice = _electronicsManager.Connect(etherDevicePort);

                if (connectedEtherDevice == null)
                {
                    ShowNotification(Resources.Localization.Localization.FailedToConnect, ENotificationType.Error, 5000);

                    _electronicsManager.Disconnect(etherDevicePort.ElectronicItem);

                    return;
                }

                requiredElectronics.Add(connectedEtherDevice.Id);

                await UpdateElectronicUi(connectedEtherDevice);
            }

            // Other setup devices are connected only to check that they succeed: they are not
            // added to the UI or to requiredElectronics, and a failure here calls no Disconnect.
            foreach (OtherSetupDevice otherSetupDevice in devicePort.OtherSetupDevices)
            {
                ElectronicItemState connectedOtherSetup = _electronicsManager.Connect(otherSetupDevice);

                if (connectedOtherSetup == null)
                {
                    ShowNotification(Resources.Localization.Localization.FailedToConnect, ENotificationType.Error, 5000);
                    return;
                }
            }

            // The setup item is created last, from the ids gathered above; later teardown uses
            // these ids to find the setup when one of its devices is disconnected.
            ElectronicItemState connectedElectronics = _electronicsManager.Connect(
                    devicePort,
                    requiredElectronics);

            if (connectedElectronics == null)
            {
                ShowNotification(Resources.Localization.Localization.FailedToConnect, ENotificationType.Error, 5000);
                return;
            }

            await UpdateElectronicUi(connectedElectronics);
        }

        /// <summary>
        /// The three device lists are set to null before the dialog opens, so lists left on a
        /// resolved view model are not shown.
        /// </summary>
        public ElectronicSelectionResult GetElectronicSelectionResult()
        {
            AddElectronicsDialogViewModel viewModel =
                    ContextResolver.Resolve<AddElectronicsDialogViewModel>();

            viewModel.DeviceDetails = null;
            viewModel.EthernetDeviceDetails = null;
            viewModel.SetupList = null;

            return GetSelectedDevice(viewModel);
        }

        private ElectronicSelectionResult GetSelectedDevice(AddElectronicsDialogViewModel viewModel)
        {
            // Stays null unless the callback runs and the dialog returns a result; the caller
            // treats null as cancellation.
            ElectronicSelectionResult selectedElectronic = null;

            OpenDialog(() =>
                            {
                                selectedElectronic =
                                        DialogService.OpenDialogFromTemplate<ElectronicSelectionResult>(viewModel);
                            }
                    , new ToggleShadowWindowAction());

            return selectedElectronic;
        }

        /// <summary>
        /// Setups are left out of the list passed here. They are removed only through
        /// DisconnectRelatedSetups, once a device they require is disconnected. With removeWidgets
        /// true and skipAsking false, the user is asked to confirm each device.
        /// </summary>
        public async Task DisconnectAll()
        {
            await DisconnectCollection(
                    Store.GetState().ToolboxState.Electronics.List.Where(electronic => !electronic.IsSetup), null, true, false);
        }

        private async Task DisconnectCollection(IEnumerable<ElectronicItemState> electronics,
                ElectronicItemState selected, bool removeWidgets, bool skipAsking)
        {
            List<Task> disconnects = new List<Task>();
            // ToList walks the lazy iterator completely, so every confirmation dialog has run and
            // every disconnect task is in the list before WhenAll awaits them.
            List<global::Redux.IAction> actions =
                    GetActionsForEachElectronic(electronics, selected, removeWidgets, skipAsking, disconnects).ToList();
            await Task.WhenAll(disconnects);
            // Actions are dispatched only after all manager disconnects and widget removals have
            // finished, and the product refresh comes last.
            await Dispatch(actions);
            _productViewExecutor.RefreshProduct();
        }

        /// <summary>
        /// This is a lazy iterator. Dialogs run, and related-setup teardown and manager disconnects
        /// start, only as it is walked, one device at a time; their tasks go into disconnects.
        /// </summary>
        private IEnumerable<global::Redux.IAction> GetActionsForEachElectronic(IEnumerable<ElectronicItemState> electronics,
                ElectronicItemState selected, bool removeWidgets, bool skipAsking, List<Task> disconnects)
        {
            // The trailing ElectronicChangedAction is yielded only if at least one item was
            // accepted, so declining every dialog dispatches nothing.
            bool wasDeleted = false;

            foreach (ElectronicItemState electronic in electronics)
            {
                // A dialog is shown only when widgets are being removed and asking is not skipped;
                // Disconnect(selected, false) therefore never asks.
                if (skipAsking || !removeWidgets || GetDialogResult(electronic))
                {
                    wasDeleted = true;
                    disconnects.Add(DisconnectRelatedSetups(electronic));
                    disconnects.Add(DisconnectSingleElectronic(electronic, removeWidgets));
                    yield return new DisconnectElectronicAction(electronic);
                }
            }

            if (wasDeleted)
            {
                yield return new ElectronicChangedAction(selected);
            }
        }

        /// <summary>
        /// Recurses into DisconnectCollection with skipAsking true, so each setup that requires
        /// this device is removed, along with its widgets, without another prompt. The setups are
        /// read from the store before any disconnect actions are dispatched.
        /// </summary>
        private async Task DisconnectRelatedSetups(ElectronicItemState electronic)
        {
            List<ElectronicItemState> setups = Store.GetState().ToolboxState.Electronics.List.Where(setup => setup.IsSetup)
                    .Where(setup => setup.RequiredDevices.Contains(electronic.Id)).ToList();

            if (setups.Count() != 0)
            {
                await DisconnectCollection(setups, null, true, true);
            }
        }

        /// <summary>
        /// Widgets are removed before the manager disconnects the device and the device's products
        /// are dropped.
        /// </summary>
        private async Task DisconnectSingleElectronic(ElectronicItemState electronic, bool removeWidgets)
        {
            if (removeWidgets)
            {
                await RemoveRelatedWidgets(electronic.Id);
            }

            _electronicsManager.Disconnect(electronic);
            _productManager.RemoveAllProductsForElectronic(electronic);
        }

        /// <summary>
        /// Stays false if the dialog callback does not set it, which the caller treats as a refusal
        /// to disconnect.
        /// </summary>
        private bool GetDialogResult(ElectronicItemState electronic)
        {
            bool result = false;
            DialogDecisionYesNoViewModel viewModel = InitializeViewModel(electronic);

            OpenDialog(() => { result = DialogService.OpenDialogFromTemplate<bool>(viewModel); },
                    new ToggleShadowWindowAction());
            return result;
        }

        private DialogDecisionYesNoViewModel InitializeViewModel(ElectronicItemState electronic)
        {
            DialogDecisionYesNoViewModel viewModel = ContextResolver.Resolve<DialogDecisionYesNoViewModel>();
            viewModel.Text = Localization.DisconnectElectronicMessage;
            viewModel.SerialNumber = electronic.Properties.SerialNumber;
            viewModel.Name = electronic.Id.Name;
            viewModel.Type = electronic.Properties.Type.Type;
            return viewModel;
        }

        /// <summary>
        /// Scans every widget on every dashboard. Each widget tied to this electronic has its view
        /// model closed and its view unregistered right away, while the removal actions are
        /// collected and dispatched together at the end.
        /// </summary>
        private async Task RemoveRelatedWidgets(EntityId electronicId)
        {
            List<global::Redux.IAction> removeWidgetsList = new List<global::Redux.IAction>();
            Store.GetState().WorkspaceState.Dashboards.ForEach(delegate(Redux.State.DashboardState dashboard)
                    {
                        dashboard.WidgetList.ForEach(delegate(Redux.State.WidgetWrapperState widget)
                        {
                            if (widget.WidgetWrapperId.WidgetId.ElectronicId.Equals(electronicId))
                            {
                                WidgetViewHolder.GetWidgetViewModel(widget.WidgetWrapperId.WidgetId).PostCloseWidget();
                                WidgetViewHolder.UnregisterView(widget.WidgetWrapperId);
                                removeWidgetsList.Add(
                                        new RemoveSystemFromDashboardAction(widget.WidgetWrapperId));
                            }
                        });
                    });

            await Dispatch(removeWidgetsList);
        }

        /// <summary>
        /// With a null selection, both type arguments become null. Otherwise the available systems
        /// are computed from the electronic's type and the type of its first product, if it has
        /// one.
        /// </summary>
        public async void SelectedElectronicChanged(ElectronicItemState selectedElectronics)
        {
            await Dispatch(
                new RefreshSystemsAction(SystemsManager.GetAvailableSystemsList(selectedElectronics?.Properties.Type,
                        _productManager.GetProducts(selectedElectronics)?.FirstOrDefault()?.Properties.Type)),
                new ElectronicChangedAction(selectedElectronics));

            _productViewExecutor.RefreshProduct();
        }

        public void ToggleElectronicsCollapse()
        {
            Dispatch(new ToggleElectronicsCollapseAction());
        }

        /// <summary>
        /// Chooses the next item to select: the item after the removed one, or the one before it
        /// when the last item is removed. With three items, removing index 0 or index 2 both select
        /// List[1]. With a single item, the selection becomes null.
        /// </summary>
        public async Task Disconnect(ElectronicItemState selected, bool removeWidgets = true)
        {
            ElectronicsState electronicsState = Store.GetState().ToolboxState.Electronics;
            int index = electronicsState.List.IndexOf(selected);
            ElectronicItemState newSelected = electronicsState.List.Count == 1
                    ? null
                    : index == electronicsState.List.Count - 1
                            ? electronicsState.List[electronicsState.List.Count - 2]
                            : electronicsState.List[index + 1];

            await DisconnectCollection(new[] {selected}, newSelected, removeWidgets, false);
        }

        /// <summary>
        /// Shows the device error dialog for the given item; its result is ignored.
        /// </summary>
        public void ShowErrorWindow(ElectronicItemState electronic)
        {
            DialogDeviceErrorViewModel viewModel = ContextResolver.Resolve<DialogDeviceErrorViewModel>();
            viewModel.ElectronicItemState = electronic;

            OpenDialog(() => { DialogService.OpenDialogFromTemplate(viewModel); }, new ToggleShadowWindowAction());
        }
    }
}
