using System.Collections.Immutable;
using System.Linq;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Products
{
    /// <summary>
    /// Lists the products of the selected electronic; the selected product stays selected while it
    /// is listed, otherwise the first one is.
    /// </summary>
    public class RefreshProductsReducer : AbstractReducer<ReduxState, RefreshProductsAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, RefreshProductsAction action)
        {
            var newState = state.Copy();
            newState.ToolboxState = newState.ToolboxState.Copy();
            newState.ToolboxState.Products = newState.ToolboxState.Products.Copy();
            newState.ToolboxState.Products.List = action.Products.ToImmutableList();
            newState.ToolboxState.Products.Selected = action.Products.Contains(state.ToolboxState.Products.Selected)
                ? state.ToolboxState.Products.Selected
                : action.Products.FirstOrDefault();
            return newState;
        }
    }
}
