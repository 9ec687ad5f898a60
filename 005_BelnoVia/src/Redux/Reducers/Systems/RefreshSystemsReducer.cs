/*
 * Replaces the toolbox systems list with one entry per system in the action, each built from the
 * system's Id and Label.
 */
using System.Collections.Immutable;
using System.Linq;
using GeneralModuleUi.Redux;
using BelnoVia.Dto;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.Reducers.Systems
{
    public class RefreshSystemsReducer : AbstractReducer<ReduxState, RefreshSystemsAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, RefreshSystemsAction action)
        {
            var newState = state.Copy();
            newState.ToolboxState = newState.ToolboxState.Copy();
            newState.ToolboxState.Systems = newState.ToolboxState.Systems.Copy();

            // Each system is cast to IDeviceSystem to read its Id, which throws
            // InvalidCastException for any that does not implement it. Earlier entries are
            // dropped, not merged.
            newState.ToolboxState.Systems.List = action.Systems.Select(system => new SystemState(new EntityId(((IDeviceSystem)system).Id, system.Label))).ToImmutableList();
            return newState;
        }
    }
}
