/*
 * Returns a new input dialog model on each call; nothing in the state argument is read.
 */
using System.Collections.Immutable;
using GeneralModuleUi.Redux;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Selectors
{
    public class DialogInputSelector : AbstractSelector, IDialogInputSelector, ISelector<DialogInputModel, ReduxState>
    {
        public DialogInputModel SelectModel(ReduxState state)
        {
            return new DialogInputModel();
        }
    }
}
