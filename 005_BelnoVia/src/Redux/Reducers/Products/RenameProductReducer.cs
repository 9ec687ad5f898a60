using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;
using EvmeVo.Dtos;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.Reducers.Products
{
    /// <summary>
    /// Gives a product a new name; it stays the same product, selected if it was.
    /// </summary>
    public class RenameProductReducer : AbstractReducer<ReduxState, RenameItemAction<ProductItemState>>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, RenameItemAction<ProductItemState> action)
        {
            var item = action.Item;
            // Keeps the id number and electronics id; only the name changes.
            var renamed = new ProductItemState(new EntityId(item.Id.Id, action.NewName), item.ElectronicsId, item.Properties);
            var newState = state.Copy();
            newState.ToolboxState = newState.ToolboxState.Copy();
            newState.ToolboxState.Products = newState.ToolboxState.Products.Copy();
            // ImmutableList.Replace throws if the item isn't in the list.
            newState.ToolboxState.Products.List = newState.ToolboxState.Products.List.Replace(item, renamed);
            // The selection moves to the renamed item, so it doesn't point at the replaced one.
            if (Equals(state.ToolboxState.Products.Selected, item))
            {
                newState.ToolboxState.Products.Selected = renamed;
            }

            return newState;
        }
    }
}
