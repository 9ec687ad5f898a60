using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Products
{
    /// <summary>
    /// Sets the selected product without checking that it is in the product list.
    /// </summary>
    public class ProductChangedReducer : AbstractReducer<ReduxState, ProductChangedAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, ProductChangedAction action)
        {
            var newState = state.Copy();
            newState.ToolboxState = newState.ToolboxState.Copy();
            newState.ToolboxState.Products = newState.ToolboxState.Products.Copy();
            newState.ToolboxState.Products.Selected = action.SelectedProduct;
            return newState;
        }
    }
}
