/*
 * Executor for the input dialog; it adds no behavior of its own and returns null as its related
 * state-tree parts.
 */
using GeneralModuleUi.Mvvm.Platform;
using GeneralModuleUi.Redux;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.Selectors;
using BelnoVia.Redux.State;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public class DialogInputViewExecutor : AbstractViewExecutor<IDialogInputSelector, DialogInputModel, ReduxState>,
        IDialogInputViewExecutor
    {
        protected override object GetRelatedTreeParts(ReduxState state)
        {
            return null;
        }
    }
}
