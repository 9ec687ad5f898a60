/*
 * Base for dialog view models: window view model behaviour plus a title every subclass must
 * supply.
 */
namespace GeneralModuleUi.Mvvm.Platform{
    public abstract class AbstractDialogViewModel<TViewExecutor, TModel, TRootState> : 
        AbstractWindowViewModel<TViewExecutor, TModel, TRootState>
        where TViewExecutor : IViewExecutor<TModel>{

        public abstract string Title { get; }
    }
}
