using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;

namespace BelnoVia.Mvvm.ViewExecutors
{
    /// <summary>
    /// Ties the executor to its model type; it adds no members.
    /// </summary>
    public interface IDialogDecisionYesNoViewExecutor : IViewExecutor<DialogDecisionYesNoModel>
    {
    }
}
