/*
 * Sets the error type of one electronic item, found by its Id, and returns the unchanged state
 * when there is nothing to change.
 */
using System.Linq;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Electronics
{
    public class ChangeElectronicErrorReducer : AbstractReducer<ReduxState, ChangeElectronicError>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, ChangeElectronicError action)
        {
            var newState = state.Copy();
            newState.ToolboxState = newState.ToolboxState.Copy();
            newState.ToolboxState.Electronics = newState.ToolboxState.Electronics.Copy();
            // SingleOrDefault throws if more than one item has the Id; no match yields null.
            var electronic = newState.ToolboxState.Electronics.List.SingleOrDefault(ele => ele.Id.Equals(action.ElectronicId));
            var newElectronic = electronic?.Copy();

            // When the item is missing or already has this error type, the original state object
            // is returned rather than newState.
            if(newElectronic == null || newElectronic.ErrorType.Equals(action.ErrorType))
            {
                return state;
            }
            newElectronic.ErrorType = action.ErrorType;
            
            // Replace locates the old item in the previous list and returns a new list with the
            // edited copy in its slot.
            newState.ToolboxState.Electronics.List = state.ToolboxState.Electronics.List.Replace(electronic, newElectronic);
            return newState;
        }
    }
}
