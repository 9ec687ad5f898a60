/*
 * Base widget view model that binds itself to an injected view executor and forwards platform
 * calls to the entries of ViewModelsFunctionEventList. By default that list holds only the view
 * model itself with an identity model mapping. Subclasses can add child view models, and
 * registration, dispatch, notification, model propagation and menu calls reach each entry's
 * executor. PostConstructor must run after injection: it merges the child action lists, adds
 * validation rules, subscribes to model changes and applies the current model once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using Unity;
using Unity.Interception.Utilities;


namespace GeneralModuleUi.Mvvm.Module.ViewModel
{
    public abstract class
        AbstractWidgetViewModel<TViewExecutor, TModel, TViewModel> : AbstractNotifyDataErrorInfoViewModel<TViewModel>,
            IWidgetViewModel where TViewExecutor : IWidgetViewExecutor<TModel>
            where TModel : AbstractWidgetModel
            where TViewModel : AbstractWidgetViewModel<TViewExecutor, TModel, TViewModel>
    {
        public TViewExecutor ViewExecutorModule;
        public IWidgetViewExecutor ViewExecutorPlatform => ViewExecutorModule;


        /// <summary>
        /// Unity fills the executor through this setter-only property.
        /// </summary>
        [Dependency]
        public TViewExecutor ViewExecutor1
        {
            set => ViewExecutorModule = value;
        }

        public virtual void PostConstructor()
        {
            // Entries mapping to this view model itself are skipped so its own actions are not
            // added twice.
            var actionItems =
                ViewModelsFunctionEventList
                    .Where(viewModelFunc => !Equals(viewModelFunc.Item1(this as TViewModel), this))
                    .SelectMany(viewModelFunc => viewModelFunc.Item1(this as TViewModel).ViewExecutorPlatform.MvvmModel
                        .ActionList);
            ViewExecutorPlatform.MvvmModel.ActionList = ViewExecutorPlatform.MvvmModel.ActionList.AddRange(actionItems);

            AddValidationRules();
            
            // Subscribes before the initial call so later model changes are not missed.
            ViewExecutorModule.OnModelChange += OnViewExecutorChangeOnMainThread;
            OnViewExecutorChange(ViewExecutorModule.Model);
        }

        public virtual void PostRegistration()
        {
        }

        public virtual void PostCloseWidget()
        {
        }

        public virtual void PostReopenWidget()
        {
        }

        public abstract void OnViewExecutorChange(TModel model);

        
        private void OnViewExecutorChangeOnMainThread(TModel obj)
        {
            // Runs the handler synchronously on the UI dispatcher; nothing runs when there is no
            // dispatcher.
            Application.Current.Dispatcher?.Invoke(() => OnViewExecutorChange(obj));
        }
        protected virtual void AddValidationRules()
        {
            
        }

        public void RegisterWidgetId(WidgetId id)
        {
            ViewModelsFunctionEventList.ForEach(viewModelFunc =>
                viewModelFunc.Item1(this as TViewModel).ViewExecutorPlatform.WidgetId = id);
        }

        public void RegisterDispatch(Action<global::Redux.IAction> action)
        {
            ViewModelsFunctionEventList.ForEach(viewModelFunc =>
                viewModelFunc.Item1(this as TViewModel).ViewExecutorPlatform.DispatchModel += action);
        }

        public void RegisterNotification(Action<string, OptoProductModuleApi.Dtos.ENotificationType, int> action)
        {
            ViewModelsFunctionEventList.ForEach(viewModelFunc =>
                viewModelFunc.Item1(this as TViewModel).ViewExecutorPlatform.ShowNotificationEvent += action);
        }

        public void UnregisterDispatch(Action<global::Redux.IAction> action)
        {
            ViewModelsFunctionEventList.ForEach(viewModelFunc =>
                viewModelFunc.Item1(this as TViewModel).ViewExecutorPlatform.DispatchModel -= action);
        }

        public void PropagateModelChange(AbstractWidgetModel changedModel)
        {
            // Each entry's model selector picks the part of the changed model for its executor;
            // the cast to TModel throws if the model is of another type.
            ViewModelsFunctionEventList.ForEach(viewModelFunc =>
                viewModelFunc.Item1(this as TViewModel).ViewExecutorPlatform.PropagateModelChange(
                    viewModelFunc.Item2((TModel)changedModel)));
        }
        
        public void ExecuteMenuItem(int actionItemId)
        {
            ViewModelsFunctionEventList.ForEach(viewModelFunc =>
                viewModelFunc.Item1(this as TViewModel).ViewExecutorPlatform.ExecuteMenuItem(actionItemId));
        }

        /// <summary>
        /// A new list is built on each access, so changing the returned list has no effect on later
        /// calls.
        /// </summary>
        protected virtual
            IList<(Func<TViewModel, IWidgetViewModel> view, Func<TModel, AbstractWidgetModel> model)> ViewModelsFunctionEventList =>
            new List<(Func<TViewModel, IWidgetViewModel> view, Func<TModel, AbstractWidgetModel> model)>
            {
                (a => a, a => a),
            };

        /// <summary>
        /// Reads source.Value three times, 100 ms apart, and runs action on a thread-pool thread
        /// only if no reading drifted more than 0.0001 from the first, e.g. 5.0 then 5.00005
        /// passes, 5.01 aborts.
        /// </summary>
        protected void SetPropertyIfStable(FloatDataModel source, Action action)
        {
            Task.Run(async () =>
            {
                var isStable = true;
                var originalValue = source.Value;
                for (var check = 0; check < 3; check++)
                {
                    await Task.Delay(100);
                    var currentValue = source.Value;
                    if (Math.Abs(currentValue - originalValue) > 0.0001)
                    {
                        isStable = false;
                        break;
                    }
                }

                if (isStable)
                {
                    action();
                }
            });
        }
    }
}
