/*
 * Dialog service contract: open a dialog from a template, either by view-model type or for a given
 * IWindowViewModel.
 */
using GeneralModuleUi.Mvvm.Platform;
using Prism.Commands;

namespace BelnoVia.Services
{
    public interface IDialogService
    {
        void OpenDialogFromTemplate<TViewModel>();

        /// <summary>
        /// This overload hands back a typed value, chosen by the caller through TReturnValue.
        /// </summary>
        TReturnValue OpenDialogFromTemplate<TReturnValue>(IWindowViewModel viewModel);

        void OpenDialogFromTemplate(IWindowViewModel viewModel);
    }
}
