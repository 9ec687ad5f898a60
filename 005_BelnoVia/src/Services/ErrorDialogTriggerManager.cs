/*
 * Reacts to device errors raised by the port polling manager. Each error is written to the Redux
 * store. A port that stopped responding opens a dialog that lets the user reconnect, disconnect or
 * move to another port. The chosen action runs through the electronics manager and view executors,
 * and when it fails HandlePortNotResponding is called again, so the dialog reopens. Moving to
 * another port of the same electronic type also rebuilds every dashboard widget bound to the old
 * device. All dependencies arrive through write-only Unity properties and must be set before
 * Initialize.
 */
using System;
using System.Linq;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Dto;
using EvmeVo.Dtos;
using EvmeVo.Services;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using BelnoVia.Redux.Actions;
using BelnoVia.Holders;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Mvvm.ViewModel;
using Redux;
using CylaTo.Module;
using Unity;
using EvmeVo;

namespace BelnoVia.Services
{
    /// <summary>
    /// Manager that triggers the upcoming error handling dialog.
    /// </summary>
    public class ErrorDialogTriggerManager : IErrorDialogTriggerManager, IInitializationManager
    {
        /// <summary>
        /// Filled only by the [Dependency] setters below, which have no getters.
        /// </summary>
        private IPollingOfPortsManager _pollingOfPortsManager;
        private IPlatformContextResolver _contextResolver;
        private IDialogService _dialogService;
        private IElectronicsManager _electronicsManager;
        private IElectronicsViewExecutor _electronicsViewExecutor;
        private IStore<Redux.State.ReduxState> _store;
        private IWidgetViewHolder _widgetViewHolder;
        private IProductManager _productManager;
        private IProductViewExecutor _productViewExecutor;

        [Dependency]
        public IProductManager ProductManager { set => _productManager = value; }

        [Dependency]
        public IProductViewExecutor ProductViewExecutor { set => _productViewExecutor = value; }

        [Dependency]
        public IWidgetViewHolder WidgetViewHolder { set => _widgetViewHolder = value; }

        [Dependency]
        public IElectronicsViewExecutor ElectronicsViewExecutor { set => _electronicsViewExecutor = value; }

        [Dependency]
        public IStore<Redux.State.ReduxState> Store { set => _store = value; }

        [Dependency]
        public IElectronicsManager ElectronicsManager { set => _electronicsManager = value; }

        [Dependency]
        public IDialogService DialogService { set => _dialogService = value; }

        [Dependency]
        public IPollingOfPortsManager PollingOfPortsManager { set => _pollingOfPortsManager = value; }

        [Dependency]
        public IPlatformContextResolver PlatformContextResolver { set => _contextResolver = value; }

        /// <summary>
        /// Each call adds one more subscription, and each subscription would then handle every
        /// error.
        /// </summary>
        public void Initialize()
        {
            _pollingOfPortsManager.ErrorDetected += ErrorDetected;
        }

        /// <summary>
        /// Raised asynchronously by the polling loop, so this runs off the UI thread. Every error,
        /// NoError included, is recorded in the store before any dialog.
        /// </summary>
        private void ErrorDetected(ElectronicItemState devicePort, EDeviceErrorType errorType)
        {
            _store.Dispatch(new ChangeElectronicError(devicePort.Id, errorType));
            if (errorType.Equals(EDeviceErrorType.PortNotResponding))
            {
                HandlePortNotResponding(devicePort);
            }
        }

        /// <summary>
        /// Name stays null when the store holds no electronic with this Id. SingleOrDefault throws
        /// if two entries share the Id.
        /// </summary>
        private void HandlePortNotResponding(ElectronicItemState selectedDevicePort)
        {
            var electronics = _store.GetState().ToolboxState.Electronics;
            var port = selectedDevicePort;
            var viewModel = _contextResolver.Resolve<PortNotRespondingDialogViewModel>();
            viewModel.Name =  electronics.List.SingleOrDefault(electronic => electronic.Id.Equals(port.Id))?.Id.Name;
            viewModel.Type =  port.Properties.Type.Type;
            viewModel.SerialNumber =  port.Properties.SerialNumber;
            // Invoke blocks until the dialog and the chosen action return, so the reset to NoError
            // below runs only after the user has decided. The null-conditional skips the dialog
            // when there is no dispatcher.
            System.Windows.Application.Current.Dispatcher?.Invoke(() => OpenChooseActionDialog(viewModel, port));
            _store.Dispatch(new ChangeElectronicError(selectedDevicePort.Id, EDeviceErrorType.NoError));
        }

        private void OpenChooseActionDialog(PortNotRespondingDialogViewModel viewModel,
            ElectronicItemState devicePort)
        {
            // The shadow is toggled on before the modal dialog and off after it, because the call
            // between blocks until the dialog closes.
            _store.Dispatch(new ToggleShadowWindowAction());
            _dialogService.OpenDialogFromTemplate<EPortUnreachableActions>(viewModel);
            _store.Dispatch(new ToggleShadowWindowAction());
            // A result outside these three cases does nothing here. Only the caller's reset to
            // NoError follows.
            switch (viewModel.Result)
            {
                case EPortUnreachableActions.Reconnect:
                    // Reconnect, Disconnect and ConnectToDifferent may call
                    // HandlePortNotResponding again, nesting another dialog inside this one.
                    Reconnect(devicePort);
                    break;
                case EPortUnreachableActions.Disconnect:
                    // Disconnect is async and not awaited, so the switch continues once it reaches
                    // its first await.
                    Disconnect(devicePort);
                    break;
                case EPortUnreachableActions.DifferentPort:
                    ConnectToDifferent(devicePort);
                    break;
            }
        }

        /// <summary>
        /// If the device is still in the store's electronics list after disconnecting, the dialog
        /// is shown again.
        /// </summary>
        private async System.Threading.Tasks.Task Disconnect(ElectronicItemState devicePort)
        {
            await _electronicsViewExecutor.Disconnect(devicePort);

            if (_store.GetState().ToolboxState.Electronics.List.Contains(devicePort))
            {
                HandlePortNotResponding(devicePort);
            }
        }

        /// <summary>
        /// Reconnect returning false reopens the dialog. On success, the store is told the
        /// electronic changed and the products are refreshed.
        /// </summary>
        private void Reconnect(ElectronicItemState devicePort)
        {
            if (!_electronicsManager.Reconnect(devicePort))
            {
                HandlePortNotResponding(devicePort);
            }
            else
            {
                _store.Dispatch(new ElectronicChangedAction(devicePort));
                _productViewExecutor.RefreshProductsByButton();
            }
        }

        private void ConnectToDifferent(ElectronicItemState devicePort)
        {
            var selectionResult = _electronicsViewExecutor.GetElectronicSelectionResult();
            // A null selection sends the user back to the dialog.
            if (selectionResult == null)
            {
                HandlePortNotResponding(devicePort);
            }
            else
            {
                // Prefers the COM device. The cast lets the Ethernet device fit the shared
                // interface type.
                var newPort = selectionResult.ComPortDevice ?? (IConnectionInterfaceDeviceDetail)selectionResult.EthernetDevice;
                // The same port leads to a plain reconnect. The same type on another port swaps
                // the connection. A different type does nothing.
                if (IsSamePort(devicePort, newPort.ElectronicItem))
                {
                    Reconnect(devicePort);
                }
                else if (IsSameElectronicType(devicePort, newPort))
                {
                    DisconnectPreviousDevice(devicePort);
                    // The Connect overload is picked by which device was selected. A null result
                    // means the connection failed, so the new port is disconnected again.
                    var electronic = selectionResult.ComPortDevice != null ? 
                        _electronicsManager.Connect(selectionResult.ComPortDevice) : 
                        _electronicsManager.Connect(selectionResult.EthernetDevice);
                    if (electronic == null)
                    {
                        _electronicsManager.Disconnect(newPort.ElectronicItem);
                    }
                    else
                    {
                        UpdateToolBox(electronic);
                        UpdateRelatedWidgets(devicePort, newPort.ElectronicItem);
                    }
                }
            }
        }

        private bool IsSamePort(ElectronicItemState devicePort, ElectronicItemState newPort)
        {
            return newPort.Equals(devicePort);
        }

        private void UpdateToolBox(ElectronicItemState electronic)
        {
            _store.Dispatch(new AddElectronicAction(electronic));
            _store.Dispatch(new ElectronicChangedAction(electronic));
            _productViewExecutor.RefreshProduct();
        }

        private void DisconnectPreviousDevice(ElectronicItemState devicePort)
        {
            _electronicsViewExecutor.Disconnect(devicePort, false);
        }

        private static bool IsSameElectronicType(ElectronicItemState devicePort, IConnectionInterfaceDeviceDetail newPort)
        {
            return newPort.ElectronicItem.Properties.Type.Equals(devicePort.Properties.Type);
        }

        /// <summary>
        /// For every widget on any dashboard bound to the old device, the steps run in order: close
        /// its view model, unregister the view, remove it from the dashboard, then re-add it on the
        /// same dashboard for the new port. A widget that had a product gets the new port's first
        /// product, or null if it has none.
        /// </summary>
        private void UpdateRelatedWidgets(ElectronicItemState devicePort, ElectronicItemState newPort)
        {
            var products = _productManager.GetProducts(newPort);
            _store.GetState().WorkspaceState.Dashboards.ForEach(dashboard =>
            {
                dashboard.WidgetList.ForEach(widget =>
                {
                    if (widget.WidgetWrapperId.WidgetId.ElectronicId.Equals(devicePort.Id))
                    {
                        _widgetViewHolder.GetWidgetViewModel(widget.WidgetWrapperId.WidgetId).PostCloseWidget();
                        _widgetViewHolder.UnregisterView(widget.WidgetWrapperId);
                        _store.Dispatch(new RemoveSystemFromDashboardAction(widget.WidgetWrapperId));
                        _electronicsViewExecutor.AddWidgetToDashboard(widget.RelatedSystem, newPort,
                            widget.WidgetWrapperId.WidgetId.ProductId == null ? null : products.FirstOrDefault(),widget.WidgetWrapperId.DashboardId);
                    }
                });
            });
        }
    }
}
