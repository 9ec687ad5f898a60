using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Products
{
    /// <summary>
    /// Flips the products section.
    /// </summary>
    public class ToggleProductCollapseReducer : AbstractReducer<ReduxState, ToggleProductCollapseAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, ToggleProductCollapseAction action)
        {
            var newState = state.Copy();
            newState.ToolboxState = newState.ToolboxState.Copy();
            newState.ToolboxState.Products = newState.ToolboxState.Products.Copy();
            // Reads the state passed in, so each action inverts the value it held before.
            newState.ToolboxState.Products.Expanded = !state.ToolboxState.Products.Expanded;
            return newState;
        }
    }
}
