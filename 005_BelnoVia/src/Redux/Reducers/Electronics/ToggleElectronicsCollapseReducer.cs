using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Electronics
{
    /// <summary>
    /// Flips the electronics section.
    /// </summary>
    public class ToggleElectronicsCollapseReducer : AbstractReducer<ReduxState, ToggleElectronicsCollapseAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, ToggleElectronicsCollapseAction action)
        {
            var newState = state.Copy();
            newState.ToolboxState = newState.ToolboxState.Copy();
            newState.ToolboxState.Electronics = newState.ToolboxState.Electronics.Copy();
            // Reads the state passed in, so each action flips the value once from its earlier
            // setting.
            newState.ToolboxState.Electronics.Expanded = !state.ToolboxState.Electronics.Expanded;
            return newState;
        }
    }
}
