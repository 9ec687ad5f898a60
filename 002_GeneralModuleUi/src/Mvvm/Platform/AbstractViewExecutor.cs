/*
 * Turns store states into models for one view. After property injection, PostConstructor
 * subscribes to the store and skips states whose related tree parts are unchanged. For any other
 * state it rebuilds the model through the selector and raises OnModelChange. Subclasses narrow
 * GetRelatedTreeParts and prepare the selector in InitializeSelector. Unregister cancels the
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneralModuleUi.Redux;
using Redux;

namespace GeneralModuleUi.Mvvm.Platform {
    
    public abstract class AbstractViewExecutor<TSelectorInterface, TModel, TRootType> 
        where TSelectorInterface : ISelector<TModel, TRootType> {
        protected IStore<TRootType> Store;
        protected TSelectorInterface Selector;

        [Unity.Dependency]
        public TSelectorInterface SelectorInterface { set => Selector = value; }

        [Unity.Dependency]
        public IStore<TRootType> Store1 { set => Store = value; }

        public event Action<TModel> OnModelChange;

        public TModel Model { get; private set; }
        
        private readonly CancellationTokenSource _cancellationToken = new CancellationTokenSource();

        public void PostConstructor(){
            Store
                .DistinctUntilChanged(state => GetRelatedTreeParts(state))
                .Subscribe(state => {
                    InitializeSelector();
                    Model = Selector.SelectModel(state);
                    OnModelChange?.Invoke(Model);
                }, _cancellationToken.Token);
        }

        protected virtual object GetRelatedTreeParts(TRootType state){
            // The default key is the whole state, so change detection falls to the default
            // equality of the state object.
            return state;
        }

        public void Unregister(){
            _cancellationToken.Cancel();
        }

        protected virtual void InitializeSelector(){
            
        }

        protected void OpenDialog(Action logicAction, IAction shaddowAction) {
            // The shadow action is dispatched both before and after the logic runs.
            Dispatch(shaddowAction);
            logicAction();
            Dispatch(shaddowAction);
        }

        protected void Dispatch(IAction action) => Store.Dispatch(action);

        protected async Task Dispatch(IEnumerable<IAction> actions) {
            await Dispatch(actions.ToArray());
        }

        protected async Task Dispatch(params IAction[] actions) {
            // All actions go to the store as one EnumerableAction, dispatched from a thread-pool
            // task.
            await Task.Run(() => Store.Dispatch(new EnumerableAction(actions)));
        }
    }
}
