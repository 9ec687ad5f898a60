/*
 * Connects a view model to its view executor. PostConstructor subscribes to model changes and
 * immediately applies the current model. Every update runs synchronously on the WPF dispatcher
 * thread. Unregister detaches the handler before stopping the executor.
 */
using System.Windows;
using Prism.Mvvm;
using Redux;

namespace GeneralModuleUi.Mvvm.Platform{
    public abstract class AbstractViewModel<TViewExecutor, TModel, TRootState> : BindableBase where TViewExecutor : IViewExecutor<TModel>{
        protected TViewExecutor ViewExecutor;
        protected IStore<TRootState> Store;

        [Unity.Dependency]
        public TViewExecutor ModelProperty{ set => ViewExecutor = value; }

        [Unity.Dependency]
        public IStore<TRootState> StoreProperty { set => Store = value; }

        public void PostConstructor(){
            ViewExecutor.OnModelChange += OnViewExecutorChangeOnMainThread;
            OnViewExecutorChangeOnMainThread(ViewExecutor.Model);
        }

        private void OnViewExecutorChangeOnMainThread(TModel obj){
            // Skipped when the application has no dispatcher.
            Application.Current.Dispatcher?.Invoke(() => OnViewExecutorChange(obj));
        }

        public void Unregister(){
            ViewExecutor.OnModelChange -= OnViewExecutorChangeOnMainThread;
            ViewExecutor.Unregister();
        }

        protected abstract void OnViewExecutorChange(TModel model);
    }
}
