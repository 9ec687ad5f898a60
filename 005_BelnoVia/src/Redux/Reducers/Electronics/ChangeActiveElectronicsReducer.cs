/*
 * Stores the electronics selection from the action and opens the products and systems sections of
 * the toolbox, copying each toolbox level it writes to.
 */
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Electronics
{
    public class ChangeActiveElectronicsReducer : AbstractReducer<ReduxState, ElectronicChangedAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, ElectronicChangedAction action)
        {
            var newState = state.Copy();
            newState.ToolboxState = newState.ToolboxState.Copy();
            newState.ToolboxState.Electronics = newState.ToolboxState.Electronics.Copy();
            newState.ToolboxState.Products = newState.ToolboxState.Products.Copy();
            newState.ToolboxState.Systems = newState.ToolboxState.Systems.Copy();
            // Both sections are expanded whatever their previous state, so choosing electronics
            // always shows them.
            newState.ToolboxState.Electronics.Selected = action.SelectedElectronics;
            newState.ToolboxState.Products.Expanded = true;
            newState.ToolboxState.Systems.Expanded = true;
            return newState;
        }
    }
}
