/*
 * Keeps the product toolbox in step with the devices and the Redux store. Products come from
 * IProductManager; RefreshProductsForElectronic compares them with the device controller's product
 * types, updates the manager, and closes and removes dashboard widgets of products that are gone.
 * A refresh dispatches RefreshProductsAction and then calls SystemsViewExecutor.Refresh, so the
 * systems list follows the product list. Each method reads current state through Store.GetState,
 * and Unity injects the manager through the ProductManager setter.
 */
using System.Collections.Generic;
using System.Linq;
using GeneralModuleUi.Device;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Dto;
using BelnoVia.Holders;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewModel;
using BelnoVia.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.Selectors;
using BelnoVia.Redux.State;
using BelnoVia.Resources.Localization;
using EvmeVo.Dtos;
using EvmeVo.Services;
using OptoProductModuleApi.Dtos;
using OptoProductModuleApi.Device;
using Unity;


namespace BelnoVia.Mvvm.ViewExecutors
{
	public class ProductViewExecutor : AbstractAddRemoveWidgetViewExecutor<IProductSelector, ProductModel, ReduxState>, IProductViewExecutor
	{
		private IProductManager _productManager;

		/// <summary>
		/// Write-only so Unity's Dependency attribute can inject the manager after construction;
		/// _productManager stays null until then.
		/// </summary>
		[Dependency]
		public IProductManager ProductManager { set => _productManager = value; }

		public void RenameSelectedProduct(ProductItemState selectedProduct)
		{
			// Runs the shared rename flow, then reads the product back from the store by Equals.
			// Single throws unless exactly one stored product equals the old one, so the lookup
			// relies on Equals still matching after the rename.
			RenameSelectedItem(
				selectedProduct,
				selectedProduct.Id.Name,
				Localization.Products,
				(newText) => new RenameItemAction<ProductItemState>(selectedProduct, newText));
			
			var updatedProduct = Store.GetState().ToolboxState.Products.List
				.Single(product => product.Equals(selectedProduct));
			// When the name changed, the manager's copy under the selected electronic is replaced
			// with the renamed product.
			if(updatedProduct.Id.Name != selectedProduct.Id.Name)
			{
				_productManager.ReplaceProductInHolder(
					Store.GetState().ToolboxState.Electronics.Selected, 
					selectedProduct, 
					updatedProduct);
			}
		}

		protected override object GetRelatedTreeParts(ReduxState state)
		{
			// The state slices this view reads: overall toolbox expansion and the product list,
			// expansion and selection.
			return 
				(state.ToolboxState.ToolboxProperties.Expanded,
				state.ToolboxState.Products.List,
				state.ToolboxState.Products.Expanded,
				state.ToolboxState.Products.Selected);
		}
		
		/// <summary>
		/// Updates the safe-remove flag first, then reloads products from the manager with no
		/// device sync, falling back to an empty list when no electronic is selected or the manager
		/// returns null, and finally refreshes the systems section.
		/// </summary>
		public void RefreshProduct()
		{
			SetSafeRemoveAvailable();
			
			var electronic = Store.GetState().ToolboxState.Electronics.Selected;
			if(electronic is null)
			{
				Dispatch(new RefreshProductsAction(new List<ProductItemState>()));
			}
			else 
			{
				Dispatch(new RefreshProductsAction( _productManager.GetProducts(electronic)?? new List<ProductItemState>()));
			}

			SystemsViewExecutor.Refresh();
		}

		public void ProductChanged(ProductItemState selectedProduct)
		{			
			Dispatch(new ProductChangedAction(selectedProduct));
			SystemsViewExecutor.Refresh();
		}
		
		public void ToggleProductCollapse()
		{
			Dispatch(new ToggleProductCollapseAction());
		}

		/// <summary>
		/// Unlike RefreshProduct, this first syncs the manager with the device and dispatches only
		/// when products were added or removed; with no electronic selected it clears the list at
		/// once.
		/// </summary>
		public void RefreshProductsByButton()
		{
			var electronic = Store.GetState().ToolboxState.Electronics.Selected;
			if(electronic is null)
			{
				Dispatch(new RefreshProductsAction(new List<ProductItemState>()));
				SystemsViewExecutor.Refresh();
				return;
			}
			
			var productsListChanged = RefreshProductsForElectronic(electronic);

			if (productsListChanged)
			{
				Dispatch(new RefreshProductsAction( _productManager.GetProducts(electronic)?? new List<ProductItemState>()));
				SystemsViewExecutor.Refresh();
			}
		}

		/// <summary>
		/// For the selected electronic this is a full button refresh; for any other, the manager is
		/// synced without dispatching, since the dispatched list always belongs to the selected
		/// electronic.
		/// </summary>
		public void PeriodicProductRefresh(ElectronicItemState electronic)
		{
			if(electronic.Equals(Store.GetState().ToolboxState.Electronics.Selected))
			{
				RefreshProductsByButton();
				return;
			}
			
			RefreshProductsForElectronic(electronic);
		}
		
		/// <summary>
		/// Resolves an IProductSafeRemove keyed by the selected electronic's type. Any exception,
		/// including one from a null selection, counts as not removable, and the result is
		/// dispatched either way.
		/// </summary>
		public void SetSafeRemoveAvailable()
		{
			bool isSafeRemovable;
			try
			{
				isSafeRemovable = ContextResolver.Resolve<IProductSafeRemove>(Store.GetState().ToolboxState.Electronics.Selected.Properties.Type) != null;
			}
			catch
			{
				isSafeRemovable = false;
			}
			Dispatch(new SafelyRemoveAvailableChanged(isSafeRemovable));
		}

		/// <summary>
		/// Removes the selected product through the type's IProductSafeRemove if one resolves; the
		/// ?. skips the call otherwise.
		/// </summary>
		public void SafelyRemove()
		{
			ContextResolver.Resolve<IProductSafeRemove>(Store.GetState().ToolboxState.Electronics.Selected.Properties.Type)
				?.SafelyRemoveProduct(
					Store.GetState().ToolboxState.Electronics.Selected.Id,
					Store.GetState().ToolboxState.Products.Selected.Properties);

			// Resyncs without calling AssignProducts and dispatches a new list only if products
			// were added or removed.
			var productsListChanged = RefreshProductsForElectronic(Store.GetState().ToolboxState.Electronics.Selected, false);

			if (productsListChanged)
			{
				Dispatch(new RefreshProductsAction( _productManager.GetProducts(Store.GetState().ToolboxState.Electronics.Selected)?? new List<ProductItemState>()));
				SystemsViewExecutor.Refresh();
			}
		}

		/// <summary>
		/// Diffs the controller's product types against the manager's stored products for this
		/// electronic. Example: stored A and B, device reports B and C; A is removed from the
		/// manager and its widgets closed, C is added, and the result is true. Identical sets give
		/// false. AssignProducts runs first only when reassignProductInController is true.
		/// </summary>
		private bool RefreshProductsForElectronic(ElectronicItemState electronic, bool reassignProductInController = true)
		{
			var model = ContextResolver
				.Resolve<IDeviceControllerResolver>(electronic.Properties.Type)
				.Get(electronic.Id);
			
			if(reassignProductInController)
				model.AssignProducts();
			
			// ToList copies the controller's list, so the diff below works on a fixed snapshot.
			var newProducts = model.ProductTypesList.ToList();
			var oldProductDtos = _productManager.GetProducts(electronic);

			var productsToDelete = oldProductDtos
				.Where(product => !newProducts.Contains(product.Properties))
				.Select(product => product.Properties)
				.ToList();
			
			var productsToAdd = newProducts
				.Where(product => !oldProductDtos.Any(oldProduct => oldProduct.Properties.Equals(product)))
				.ToList();

			_productManager.RemoveProductFromHolder(electronic, productsToDelete);
			RemoveRelatedWidgets(productsToDelete);
			_productManager.AddProductsToExistingElectronic(electronic, productsToAdd);
			
			// Callers use this result to decide whether to dispatch a new product list.
			return productsToAdd.Count != 0 || productsToDelete.Count != 0;
		}

		/// <summary>
		/// Finds every widget on any dashboard whose product properties are in the list, calls
		/// PostCloseWidget on its view model, unregisters its view, and queues a
		/// RemoveSystemFromDashboardAction. An empty list matches nothing and dispatches an empty
		/// batch.
		/// </summary>
		private void RemoveRelatedWidgets(List<ProductProperties> productPropertiesList)
		{
			// global:: reaches the Redux library's IAction, because inside this namespace Redux
			// would resolve to BelnoVia.Redux.
			var removeWidgetsList = new List<global::Redux.IAction>();
			Store.GetState().WorkspaceState.Dashboards.ForEach(dashboard =>
			{ 
				dashboard.WidgetList.ForEach(widget =>
				{
					if (productPropertiesList.Contains(widget.WidgetWrapperId.WidgetId.ProductProperties))
					{
						WidgetViewHolder.GetWidgetViewModel(widget.WidgetWrapperId.WidgetId).PostCloseWidget();
						WidgetViewHolder.UnregisterView(widget.WidgetWrapperId);

						removeWidgetsList.Add(new RemoveSystemFromDashboardAction(widget.WidgetWrapperId));
					}
				});
			});
			// The queued removals are dispatched together in one call after all dashboards have
			// been scanned.
			Dispatch(removeWidgetsList);
		}
	}
}
