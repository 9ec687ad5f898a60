/*
 * Shows modal dialogs over the main window for window view models, and can read a typed result
 * back from the closed dialog's view model.
 */
using System.Windows;
using GeneralModuleUi.Mvvm;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Views;
using EvmeVo.Services;
using CylaTo.Module;
using Unity;

namespace BelnoVia.Services
{
    public class DialogService : IDialogService
    {
        private IPlatformContextResolver _contextResolver;

        [Dependency]
        public IPlatformContextResolver ContextResolver
        {
            set { _contextResolver = value; }
        }

        public void OpenDialogFromTemplate<TViewModel>()
        {
            // The resolved view model must implement IWindowViewModel, or the cast throws
            // InvalidCastException.
            ShowDialog((IWindowViewModel)_contextResolver.Resolve<TViewModel>());
        }

        public TReturnValue OpenDialogFromTemplate<TReturnValue>(IWindowViewModel viewModel)
        {
            // Returns default(TReturnValue) when the view model does not implement
            // IReturnValueDialog<TReturnValue>.
            return ShowDialog(viewModel).DataContext is IReturnValueDialog<TReturnValue> dialog
                ? dialog.Result : default;
        }

        public void OpenDialogFromTemplate(IWindowViewModel viewModel)
        {
            ShowDialog(viewModel);
        }

        private static DialogWindow ShowDialog(IWindowViewModel viewModel)
        {
            var window = new DialogWindow
            {
                DataContext = viewModel,
                Owner = Application.Current.MainWindow
            };

            // The view model is told it is opening before the window blocks in ShowDialog.
            viewModel.OnDialogOpen();

            // Blocks until the dialog closes; the window is returned so that callers can read its
            // DataContext afterwards.
            window.ShowDialog();

            return window;
        }
    }

    public class RenameDialogModel
    {
        public string NewName { get; private set; }

        public RenameDialogModel(string newName)
        {
            NewName = newName;
        }
    }

}
