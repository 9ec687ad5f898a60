/*
 * Builds a new about-dialog model with no arguments on each call, reading nothing from the state.
 */
using System.Collections.Immutable;
using GeneralModuleUi.Redux;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Selectors
{
    public class DialogAboutSelector : AbstractSelector, IDialogAboutSelector, ISelector<DialogAboutModel, ReduxState>
    {
        public DialogAboutModel SelectModel(ReduxState state)
        {
            return new DialogAboutModel();
        }
    }
}
