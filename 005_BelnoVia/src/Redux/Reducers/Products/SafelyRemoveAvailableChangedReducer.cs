using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Products
{
    /// <summary>
    /// Only the products flag changes; the root and products state are copied before the write.
    /// </summary>
    public class SafelyRemoveAvailableChangedReducer : AbstractReducer<ReduxState, SafelyRemoveAvailableChanged>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, SafelyRemoveAvailableChanged action)
        {
            var newState = state.Copy();
            newState.ToolboxState = newState.ToolboxState.Copy();
            newState.ToolboxState.Products = newState.ToolboxState.Products.Copy();
            newState.ToolboxState.Products.IsSafelyRemoveAvailable = action.IsSafelyRemoveAvailable;
            return newState;
        }
    }
}
