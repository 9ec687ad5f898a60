/*
 * Flips whether the toolbox systems section is expanded, and reopens the toolbox panel if it was
 * collapsed.
 */
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Systems
{
    public class ToggleCollapseSystemsReducer : AbstractReducer<ReduxState, SystemsToggleCollapseAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, SystemsToggleCollapseAction action)
        {
            var newState = state.Copy();
            newState.ToolboxState = newState.ToolboxState.Copy();
            newState.ToolboxState.Systems = newState.ToolboxState.Systems.Copy();

            // Negates the old state's flag, so repeated toggles alternate.
            newState.ToolboxState.Systems.Expanded = !state.ToolboxState.Systems.Expanded;
            // Uses the same (205, true) properties as the expand branch of CollapseToolboxReducer,
            // so toggling a section also opens the panel.
            if(!state.ToolboxState.ToolboxProperties.Expanded)
            {
                newState.ToolboxState.ToolboxProperties = new ToolboxPropertiesState(205, true);
            }

            return newState;
        }
    }
}
