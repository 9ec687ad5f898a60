using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;
using EvmeVo.Dtos;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.Reducers.Electronics
{
    /// <summary>
    /// Gives an electronic a new name; it stays the same electronic, selected if it was.
    /// </summary>
    public class RenameElectronicReducer : AbstractReducer<ReduxState, RenameItemAction<ElectronicItemState>>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, RenameItemAction<ElectronicItemState> action)
        {
            var item = action.Item;
            // The id number stays and only the name changes; ErrorType is carried over, as the
            // constructor doesn't take it.
            var renamed = new ElectronicItemState(new EntityId(item.Id.Id, action.NewName), item.Properties, item.RequiredDevices, item.IsSetup)
            {
                ErrorType = item.ErrorType
            };
            var newState = state.Copy();
            newState.ToolboxState = newState.ToolboxState.Copy();
            newState.ToolboxState.Electronics = newState.ToolboxState.Electronics.Copy();
            // Replace finds the item by equality and throws if the list doesn't hold it.
            newState.ToolboxState.Electronics.List = newState.ToolboxState.Electronics.List.Replace(item, renamed);
            // Checked against the old state, whose selection still holds the old item.
            if (Equals(state.ToolboxState.Electronics.Selected, item))
            {
                newState.ToolboxState.Electronics.Selected = renamed;
            }

            return newState;
        }
    }
}
