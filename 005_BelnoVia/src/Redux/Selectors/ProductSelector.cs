/*
 * Builds the products section model the same way as the electronics one. The section's Expanded
 * flag picks its arrow icon, and the toolbox's Expanded flag picks the header visuals. It also
 * passes the list, the selected product and whether safe removal is available.
 */
using BelnoVia.Mvvm.Models;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.State;
using BelnoVia.Dto;
using EvmeVo.Holders;
using Unity;

namespace BelnoVia.Redux.Selectors
{
    public class ProductSelector : AbstractSelector, IProductSelector, ISelector<ProductModel, ReduxState>
    {
        public ProductModel SelectModel(ReduxState state)
        {
            // Toolbox-wide flag, distinct from Products.Expanded, which is used for the icon.
            var isExpandedToolbox = state.ToolboxState.ToolboxProperties.Expanded;
            return new ProductModel( 
                list: state.ToolboxState.Products.List,
                expanded: state.ToolboxState.Products.Expanded,
                iconKind: BooleanToCollapseIconDownRight(state.ToolboxState.Products.Expanded),
                selected: state.ToolboxState.Products.Selected,
                headerIconsVisibility: isExpandedToolbox,
                headerOrientation: BooleanToDoubleOrientation(isExpandedToolbox),
                headerShadow: BooleanToStringHeaderShadow(isExpandedToolbox),
                headerBorderThickness: BooleanToHeaderBoderThickness(isExpandedToolbox),
                headerPaddingThickness: BooleanToHeaderPaddingThickness(isExpandedToolbox),
                isSafeRemovable: state.ToolboxState.Products.IsSafelyRemoveAvailable);
        }
    }
}
