using BelnoVia.Mvvm.Models;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.State;
using BelnoVia.Dto;
using EvmeVo.Holders;
using Unity.Attributes;

namespace BelnoVia.Redux.Selectors
{
    public class ProductSelector : AbstractSelector, IProductSelector, ISelector<ProductModel, ReduxState>
    {
        /// <summary>
        /// Header visuals other than the icon follow the toolbox expansion; the icon follows the
        /// product section's own flag.
        /// </summary>
        public ProductModel SelectModel(ReduxState state)
        {
            var isExpandedToolbox = state.ToolboxState.ToolboxProperties.Expanded;
            return new ProductModel( 
                products: state.ToolboxState.Products.List,
                expanded: state.ToolboxState.Products.Expanded,
                productsHeaderIcon: BooleanToCollapseIconDownRight(state.ToolboxState.Products.Expanded),
                selectedProduct: state.ToolboxState.Products.Selected,
                toolboxIsExpanded: isExpandedToolbox,
                expanderOrientation: BooleanToDoubleOrientation(isExpandedToolbox),
                productsHeaderShadow: BooleanToStringHeaderShadow(isExpandedToolbox),
                productsHeaderBorderThickness: BooleanToHeaderBoderThickness(isExpandedToolbox),
                productsHeaderPaddingThickness: BooleanToHeaderPaddingThickness(isExpandedToolbox),
                isSafelyRemoveAvailable: state.ToolboxState.Products.IsSafelyRemoveAvailable);
        }
    }
}
