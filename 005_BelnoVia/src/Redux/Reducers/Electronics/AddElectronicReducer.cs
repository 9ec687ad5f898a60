/*
 * Adds an electronic item to the toolbox list and returns a new state in which the toolbox and
 * electronics levels are copied before they change. If the item's name is already taken, it is
 * first renamed with a numbered suffix.
 */
using System.Collections.Immutable;
using System.Linq;
using GeneralModuleUi.Redux;
using EvmeVo.Dtos;
using BelnoVia.Redux.Actions;
namespace BelnoVia.Redux.Reducers.Electronics
{
    public class AddElectronicReducer : AbstractReducer<State.ReduxState, AddElectronicAction>
    {
        protected override State.ReduxState ExecuteReducer(State.ReduxState state, AddElectronicAction action)
        {
            var newState = state.Copy();
            newState.ToolboxState = newState.ToolboxState.Copy();
            newState.ToolboxState.Electronics = newState.ToolboxState.Electronics.Copy();
            var connectedElectronics  = newState.ToolboxState.Electronics.List;
            // The rename writes into the item carried by the action itself. It runs before the
            // Add, so the stored item already has the unique name.
            ModifyNamesToBeUnique(action, connectedElectronics);
            // Add on the immutable list returns a new list and leaves the previous state's list as
            // it was.
            newState.ToolboxState.Electronics.List = state.ToolboxState.Electronics.List.Add(action.Electronics);
            return newState;
        }

        private static void ModifyNamesToBeUnique(AddElectronicAction addElectronicAction, ImmutableList<ElectronicItemState> connectedElectronics)
        {
            // Only an exact match with an existing item's Id.Name triggers a rename; otherwise the
            // name is kept as given.
            if(connectedElectronics.Any(existingElectronic => existingElectronic.Id.Name == addElectronicAction.Electronics.Id.Name))
            {
                var newName = GetUniqueName(connectedElectronics, addElectronicAction.Electronics.Id.Name);
                addElectronicAction.Electronics.Id.Name = newName;
            }
        }

        /// <summary>
        /// The counter starts at 1 and is raised before its first use, so the first candidate is
        /// "Name (2)". With "Amp" and "Amp (2)" taken, the loop returns "Amp (3)".
        /// </summary>
        private static string GetUniqueName(ImmutableList<ElectronicItemState> referenceCollection, string originalName)
        {
            var counter = 1;
            string newName;
            do
            {
                counter++;
                newName = $"{originalName} ({counter})";
            }
            while(referenceCollection.Any(existingElectronic => existingElectronic.Id.Name == newName));

            return newName;
        }
    }
}
