/*
 * Switches the window opacity between 1 and 0.5.
 */
using System;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Window
{
    public class ToggleShadowWindowReducer : AbstractReducer<ReduxState, ToggleShadowWindowAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, ToggleShadowWindowAction action)
        {
            var newState = state.Copy();
            newState.AppWindow = newState.AppWindow.Copy();
            // The tolerance avoids an exact floating-point comparison. An opacity near 1 becomes
            // 0.5, and any other value, such as 0.5 or 0.8, becomes 1.
            newState.AppWindow.WindowOpacity = Math.Abs(newState.AppWindow.WindowOpacity - 1) < 0.0001 ? 0.5 : 1;

            return newState;
        }
    }
}
