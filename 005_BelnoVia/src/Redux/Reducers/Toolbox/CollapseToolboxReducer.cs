/*
 * Toggles the toolbox panel between its collapsed and expanded properties.
 */
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Toolbox
{
    public class CollapseToolboxReducer : AbstractReducer<ReduxState, CollapseToolboxAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, CollapseToolboxAction action)
        {
            var newState = state.Copy();
            newState.ToolboxState = newState.ToolboxState.Copy();
            // Collapsing sets the properties to (40, false) and also closes the products,
            // electronics and systems sections, copying each one before its flag is set.
            if(state.ToolboxState.ToolboxProperties.Expanded)
            {
                newState.ToolboxState.ToolboxProperties = new ToolboxPropertiesState(40, false);
                newState.ToolboxState.Electronics = newState.ToolboxState.Electronics.Copy();
                newState.ToolboxState.Products = newState.ToolboxState.Products.Copy();
                newState.ToolboxState.Systems = newState.ToolboxState.Systems.Copy();
                newState.ToolboxState.Products.Expanded = false;
                newState.ToolboxState.Electronics.Expanded = false;
                newState.ToolboxState.Systems.Expanded = false;
            }
            else
            {
                // Expanding only sets (205, true). The section flags keep their values, so after a
                // collapse all three stay closed until each is opened on its own.
                newState.ToolboxState.ToolboxProperties = new ToolboxPropertiesState(205, true);
            }

            return newState;
        }
    }
}
