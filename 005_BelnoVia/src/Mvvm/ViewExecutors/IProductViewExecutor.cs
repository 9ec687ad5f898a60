/*
 * Product toolbox actions: rename, select and collapse; refresh on demand, by button or
 * periodically for a given electronic; and safely remove the selected product.
 */
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Dto;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.State;
using EvmeVo.Dtos;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public interface IProductViewExecutor : IViewExecutor<ProductModel>
    {
        void RenameSelectedProduct(ProductItemState selectedProduct);
        void RefreshProduct();
        void AddNotExistingWidget(SystemState selectedSystem);
        void ProductChanged(ProductItemState selectedProduct);
        void ToggleProductCollapse();
        void RefreshProductsByButton();
        void PeriodicProductRefresh(ElectronicItemState electronic);
        void SafelyRemove();
    }
}
