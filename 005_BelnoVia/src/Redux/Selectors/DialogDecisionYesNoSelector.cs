/*
 * Returns a new yes/no decision dialog model on each call; the state argument is not read.
 */
using GeneralModuleUi.Redux;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Selectors
{
    public class DialogDecisionYesNoSelector : AbstractSelector, IDialogDecisionYesNoSelector, ISelector<DialogDecisionYesNoModel, ReduxState>
    {
        public DialogDecisionYesNoModel SelectModel(ReduxState state)
        {
            return new DialogDecisionYesNoModel();
        }
    }
}
