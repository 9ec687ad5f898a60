/*
 * Adds a close command for window view models and an empty OnDialogOpen hook.
 */
using System.Windows;
using System.Windows.Input;

namespace GeneralModuleUi.Mvvm.Platform {
    public abstract class AbstractWindowViewModel<TViewExecutor, TModel, TRootState> :
            AbstractViewModel<TViewExecutor, TModel, TRootState>, IWindowViewModel
            where TViewExecutor : IViewExecutor<TModel> {
        public ICommand CloseCommand{ get; set; }

        public AbstractWindowViewModel(){
            // A parameter that is not a Window becomes null, and closing then does nothing.
            // Setting DialogResult closes a window shown with ShowDialog.
            CloseCommand = new RelayDialogCommand(parameter => CloseDialog(parameter as Window));
        }

        public void CloseDialog(Window dialog){
            if (dialog != null){
                dialog.DialogResult = true;
            }
        }

        public virtual void OnDialogOpen(){ }
    }
}
