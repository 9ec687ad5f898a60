/*
 * Drives the systems list in the toolbox. Refresh asks SystemsManager for the systems that fit the
 * selected electronics and product types. It drops any system already open as a widget for that
 * electronics/product pair on the selected dashboard and dispatches the rest. CloseAll removes
 * every widget for the pair across all dashboards, then calls Refresh so the closed systems show
 * again. Both read the selection from the store on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneralModuleUi.Device;
using GeneralModuleUi.Mvvm.Platform;
using GeneralModuleUi.Redux;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.Selectors;
using BelnoVia.Redux.State;
using EvmeVo.Dtos;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public class SystemsViewExecutor : AbstractAddRemoveWidgetViewExecutor<ISystemsSelector, SystemsModel, ReduxState>, ISystemsViewExecutor
    {
        public void ToggleSystemsCollapse()
        {
            Dispatch(new SystemsToggleCollapseAction());
        }

        /// <summary>
        /// The anonymous object bundles the toolbox expansion flag with the systems list and its
        /// own expansion flag.
        /// </summary>
        protected override object GetRelatedTreeParts(ReduxState state)
        {
            return new
            {
                ToolboxExpanded = state.ToolboxState.ToolboxProperties.Expanded,
                state.ToolboxState.Systems.List,
                state.ToolboxState.Systems.Expanded
            };
        }

        public void Refresh()
        {
            var selectedElectronic = Store.GetState().ToolboxState.Electronics.Selected;
            var selectedProduct = Store.GetState().ToolboxState.Products.Selected;
            // With no electronics selected the list stays empty, so an empty RefreshSystemsAction
            // is dispatched.
            IList<IUiDeviceSystem> deviceSystems = new List<IUiDeviceSystem>();
            if (selectedElectronic != null)
            {
                // The product type is passed as null when no product is selected.
                deviceSystems = SystemsManager.GetAvailableSystemsList(selectedElectronic.Properties.Type, 
                    selectedProduct?.Properties.Type);
            }
            Dispatch(new RefreshSystemsAction(GetAvailableSystems(deviceSystems, selectedElectronic, selectedProduct)));
        }

        private List<IUiDeviceSystem> GetAvailableSystems(IList<IUiDeviceSystem> deviceSystems, ElectronicItemState selectedElectronic, ProductItemState selectedProduct)
        {
            var dashboards = GetCurrentWidgetList();

            // A system is kept only if its id is absent from the ids of related widgets; for
            // example, systems 1, 2, 3 with a related widget whose id is 2 leave 1 and 3.
            return deviceSystems.
                Where(system => !dashboards.
                    FindAll(widget => IsWidgetRelatedToElectronicProduct(widget, selectedElectronic, selectedProduct)).
                    Select(relatedWidget => relatedWidget.WidgetWrapperId.WidgetId.Id.Id).
                    Contains(system.Id)).
                    ToList();
        }

        private System.Collections.Immutable.ImmutableList<WidgetWrapperState> GetCurrentWidgetList()
        {
            // Only the selected dashboard is checked here, whereas CloseAll walks every dashboard.
            return Store.GetState().WorkspaceState.Dashboards[Store.GetState().WorkspaceState.SelectedDashboardIndex].WidgetList;
        }

        private bool IsWidgetRelatedToElectronicProduct(WidgetWrapperState widget, 
            ElectronicItemState selectedElectronic, ProductItemState selectedProduct)
        {
            // A widget without a product id matches on electronics alone, while one with a product
            // id must match both. When nothing is selected, the ids are compared against null.
            return widget.WidgetWrapperId.WidgetId.ProductId == null ? 
                widget.WidgetWrapperId.WidgetId.ElectronicId.Equals(selectedElectronic?.Id) : 
                widget.WidgetWrapperId.WidgetId.ElectronicId.Equals(selectedElectronic?.Id) && 
                widget.WidgetWrapperId.WidgetId.ProductId.Equals(selectedProduct?.Id);
        }

        public void CloseAll()
        {
            var selectedElectronic = Store.GetState().ToolboxState.Electronics.Selected;
            var selectedProduct = Store.GetState().ToolboxState.Products.Selected;
            foreach (var dashboards in Store.GetState().WorkspaceState.Dashboards)
            {
                foreach (var widget in dashboards.WidgetList)
                {
                    if (IsWidgetRelatedToElectronicProduct(widget, selectedElectronic, selectedProduct))
                    {

                        // For each matching widget, the view model is closed first, then its view
                        // is unregistered, and only then is the removal dispatched.
                        WidgetViewHolder.GetWidgetViewModel(widget.WidgetWrapperId.WidgetId).PostCloseWidget();
                        WidgetViewHolder.UnregisterView(widget.WidgetWrapperId);
                        Dispatch(new RemoveSystemFromDashboardAction(widget.WidgetWrapperId));
                    }

                }
            }
            Refresh();
        }
        
    }
}
