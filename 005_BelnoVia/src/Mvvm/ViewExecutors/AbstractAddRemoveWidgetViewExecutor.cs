/*
 * Adds system widgets to the selected dashboard of the Redux store and wires each new widget's
 * view model to that store. AddNotExistingWidget reads the toolbox selection and adjusts the
 * electronic and product by system id. It stops if an equal WidgetId is already on the current
 * dashboard, and otherwise hands off to AddWidgetToDashboard. That method reuses content already
 * held in AllWidgetList, or builds a new widget through SystemsManager and registers its view with
 * WidgetViewHolder. A new widget gets a CancellationTokenSource that owns its store subscription
 * and its dispatch registration, and the source is kept in WidgetContentState. Unity fills the
 * three collaborators through setter-only properties.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Windows.Controls;
using GeneralModuleUi.Device;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using GeneralModuleUi.Redux;
using log4net;
using BelnoVia.Dto;
using BelnoVia.Holders;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;
using BelnoVia.Resources.Localization;
using BelnoVia.Services;
using BelnoVia.Utils;
using EvmeVo.Dtos;
using OptoProductModuleApi;
using OptoProductModuleApi.Dtos;
using GeneralModuleUi.Dto;
using Unity;
using WidgetId = GeneralModuleUi.Dto.WidgetId;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public abstract class AbstractAddRemoveWidgetViewExecutor<TSelector, TModel, TRootState> :
        AbstractRenameViewExecutor<TSelector, TModel, TRootState>
        where TSelector : ISelector<TModel, TRootState> where TRootState : ReduxState
    {
        /// <summary>
        /// These stay null until Unity calls the [Dependency] setters below, so no method that uses
        /// them may run before injection.
        /// </summary>
        protected ISystemsViewExecutor SystemsViewExecutor;
        protected IWidgetViewHolder WidgetViewHolder;
        protected ISystemsManager SystemsManager;

        [Dependency]
        public ISystemsViewExecutor SystemsViewExecutor1 { set => SystemsViewExecutor = value; }

        [Dependency]
        public IWidgetViewHolder WidgetViewHolder1 { set => WidgetViewHolder = value; }

        [Dependency]
        public ISystemsManager AvailableSystemsManager { set => SystemsManager = value; }

        // Workflow Related Functions

        public void AddNotExistingWidget(SystemState selectedSystem)
        {
            if (selectedSystem == null)
            {
                return;
            }

            var selectedElectronics = Store.GetState().ToolboxState.Electronics.Selected;
            var selectedProducts = Store.GetState().ToolboxState.Products.Selected;

            // When the system needs no electronic, the selection becomes the
            // ElectronicNotRequiredWidget placeholder and the product is cleared. The null check
            // below then passes even if nothing is selected.
            selectedElectronics = HandleElectronicNotRequiredWidget(selectedSystem,
                selectedElectronics, ref selectedProducts);

            // Only reached when the system requires an electronic and none is selected in the
            // toolbox.
            if (selectedElectronics == null)
            {
                ShowNotification(Localization.SelectElectronicError, ENotificationType.Error);
                return;
            }

            // Drops the product for certain system id ranges; see IsProductRequired.
            selectedProducts = IsProductRequired(selectedSystem, selectedProducts);

            var widgetId = new WidgetId(selectedSystem.Id, selectedElectronics.Id, selectedProducts?.Id,
                selectedProducts?.Properties);

            // The duplicate check covers only the selected dashboard. A widget that sits on
            // another dashboard does not block the add; AddWidgetToDashboard reuses its content
            // instead.
            if (Store.GetState().WorkspaceState.Dashboards[Store.GetState().WorkspaceState.SelectedDashboardIndex].WidgetList
                    .FirstOrDefault(widget => Equals(widget.WidgetWrapperId.WidgetId, widgetId)) != null)
            {
                return;
            }

            AddWidgetToDashboard(selectedSystem, selectedElectronics, selectedProducts);
            SystemsViewExecutor.Refresh();
        }

        private ProductItemState IsProductRequired(SystemState selectedSystem, ProductItemState selectedProducts)
        {
            // Example: id 1500 or 3001 clears the product, while id 500 or 2500 keeps it.
            if (selectedSystem.Id.Id is >= 1000 and < 2000 ||
                selectedSystem.Id.Id >= 3000)
            {
                selectedProducts = null;
            }

            return selectedProducts;
        }

        private static ElectronicItemState HandleElectronicNotRequiredWidget(SystemState selectedSystem,
            ElectronicItemState selectedElectronics, ref ProductItemState selectedProducts)
        {
            if (!IsElectronicRequired(selectedSystem, selectedElectronics))
            {
                selectedProducts = null;
                return OptoProductConstants.ElectronicNotRequiredWidget;
            }

            return selectedElectronics;
        }

        private static bool IsElectronicRequired(SystemState selectedSystem,
            ElectronicItemState electronicItemState)
        {
            // Id 3003 never needs an electronic. Id 3002 needs one only if one is selected, so an
            // empty selection falls back to the placeholder. Every other id needs one, so an empty
            // selection makes the caller show SelectElectronicError.
            if (selectedSystem.Id.Id == 3003)
            {
                return false;
            }

            if (selectedSystem.Id.Id == 3002)
            {
                if (electronicItemState is not null)
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// dashboardId is passed unchanged into AddSystemToDashboardAction, with -1 as the default.
        /// </summary>
        public void AddWidgetToDashboard(SystemState selectedSystem, ElectronicItemState selectedElectronics, ProductItemState selectedProducts,
            long dashboardId = -1)
        {
            // AssignNewWidgetId later writes widgetId.Id.Name, so the system part of the id comes
            // from Copy() instead of selectedSystem.Id directly.
            var widgetId = new WidgetId(selectedSystem.Id.Copy(), selectedElectronics.Id, selectedProducts?.Id,
                selectedProducts?.Properties);

            // Placeholder widgets keep the system's own name; others are renamed from the product
            // or electronic.
            if (IsElectronicRequired(selectedSystem, selectedElectronics))
            {
                AssignNewWidgetId(selectedSystem.Id.Name, widgetId, selectedElectronics, selectedProducts);
            }

            // An existing entry means the view and its subscriptions were already created, so only
            // a new dashboard placement is dispatched.
            var widgetHolderItem = GetWidgetContentIfAlreadyExists(widgetId);

            if (widgetHolderItem != null)
            {
                // Queried before the dispatch, so the answer reflects where the widget sat before
                // this add.
                var widgetAlreadyOnOtherDashboard = WidgetViewHolder.WidgetAlreadyOnOtherDashboard(widgetId);

                Dispatch(new AddSystemToDashboardAction(widgetId, selectedSystem, widgetHolderItem.Content,
                    dashboardId, IsParentScrollingDisabled(selectedSystem, selectedElectronics.Properties.Type.Type)));

                if (!widgetAlreadyOnOtherDashboard)
                {
                    // PostReopenWidget is only called when the widget is not also shown on another
                    // dashboard.
                    WidgetViewHolder.GetWidgetViewModel(widgetId)?.PostReopenWidget();
                }

                return;
            }

            // New-widget path: build the UI, wire it to the store, register the view, dispatch the
            // content, and only then call PostRegistration so the model is already in the store.
            var widget = GetWidgetModel(selectedSystem, selectedElectronics, selectedProducts, widgetId);
            var widgetControlTokenSource = RegisterExecutorChanges(widgetId, widget.ViewModel);

            WidgetViewHolder.RegisterView(widgetId, widget.View, widget.ViewModel);

            var widgetContent = new WidgetContentState(widget.Executor.MvvmModel, widgetControlTokenSource);
            Dispatch(new AddSystemToDashboardAction(widgetId, selectedSystem, widgetContent, dashboardId,
                IsParentScrollingDisabled(selectedSystem, selectedElectronics.Properties.Type.Type)));

            widget.ViewModel.PostRegistration();
        }

        private bool IsParentScrollingDisabled(SystemState selectedSystem, string selectedElectronic)
        {
            // True only when the electronic type is a key of the map and its list holds this
            // system id.
            return OptoProductModuleApiConstants.ScrollingDisabledSystemMap.ContainsKey(selectedElectronic) &&
                   OptoProductModuleApiConstants.ScrollingDisabledSystemMap[selectedElectronic]
                       .Contains(selectedSystem.Id.Id);
        }

        private void AssignNewWidgetId(string systemName, WidgetId widgetId, ElectronicItemState selectedElectronics,
            ProductItemState selectedProducts)
        {
            // Example: with a product selected its name is used; without one the electronic's name
            // is used.
            var productName = selectedProducts != null ? selectedProducts.Id.Name : selectedElectronics?.Id.Name;
            widgetId.Id.Name = NamingUtils.GetWidgetName(systemName, productName);
        }

        /// <summary>
        /// SingleOrDefault throws if more than one widget matches. With a product id, the product
        /// must match too. Without one, any widget with the same system and electronic ids matches,
        /// whatever its product.
        /// </summary>
        private WidgetHolderItem GetWidgetContentIfAlreadyExists(WidgetId widgetId)
        {
            if (widgetId.ProductId != null)
            {
                return Store.GetState().WorkspaceState.AllWidgetList
                    .SingleOrDefault(widget => widget.Id.Id.Equals(widgetId.Id) &&
                                               widget.Id.ElectronicId.Equals(widgetId.ElectronicId) &&
                                               widget.Id.ProductId != null &&
                                               widget.Id.ProductId.Equals(widgetId.ProductId));
            }

            return Store.GetState().WorkspaceState.AllWidgetList
                .SingleOrDefault(widget => widget.Id != null && widget.Id.Id.Equals(widgetId.Id) &&
                                           widget.Id.ElectronicId.Equals(widgetId.ElectronicId));
        }

        private WidgetUi GetWidgetModel(SystemState selectedSystem, ElectronicItemState selectedElectronics,
            ProductItemState selectedProducts, WidgetId widgetId)
        {
            // Ids above 2000 go through the platform system UI, which also receives the electronic
            // and product types. Lower ids are looked up by electronic type and id.
            if (selectedSystem.Id.Id > 2000)
            {
                return SystemsManager.GetPlatformSystemUi(selectedSystem.Id.Id)
                    .GetUiWidget(widgetId, selectedElectronics.Properties.Type, selectedProducts?.Properties.Type);
            }

            return SystemsManager.GetSystemUi(selectedElectronics.Properties.Type, selectedSystem.Id.Id)
                .GetUiWidget(widgetId);
        }

        // Register Executor Related Functions

        private CancellationTokenSource RegisterExecutorChanges(WidgetId systemId, IWidgetViewModel viewModel)
        {
            // Cancelling this source, which is stored in WidgetContentState, ends the store
            // subscription and unregisters the dispatch callback.
            var tokenSource = new CancellationTokenSource();
            RegisterDispatch(viewModel, tokenSource);
            RegisterStoreChanged(systemId, viewModel, tokenSource);

            return tokenSource;
        }

        private void RegisterStoreChanged(WidgetId widgetId, IWidgetViewModel viewModel,
            CancellationTokenSource tokenSource)
        {
            // Fires whenever the WorkspaceState value changes. It looks only at the selected
            // dashboard, so while the widget is not on it nothing is propagated.
            Store.DistinctUntilChanged(GetWidgetRelatedTreeState).Subscribe(
                state =>
                {
                    var model = state.WorkspaceState
                        .Dashboards[state.WorkspaceState.SelectedDashboardIndex].WidgetList
                        .SingleOrDefault(widget => Equals(widget.WidgetWrapperId.WidgetId, widgetId))?.Content.Model;

                    if (model != null)
                    {
                        viewModel.PropagateModelChange(model);

                    }
                },
                tokenSource.Token);
        }

        private object GetWidgetRelatedTreeState(ReduxState state)
        {
            return state.WorkspaceState;
        }

        private void RegisterDispatch(IWidgetViewModel viewModel, CancellationTokenSource tokenSource)
        {
            viewModel.RegisterDispatch(Dispatch);
            viewModel.RegisterNotification(ShowNotification);

            // On cancellation only the dispatch callback is removed; the notification callback
            // stays registered.
            tokenSource.Token.Register(() =>
            {
                viewModel.UnregisterDispatch(Dispatch);
            });
        }
    }
}
