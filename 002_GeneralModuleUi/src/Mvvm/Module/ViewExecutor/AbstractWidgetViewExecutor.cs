/*
 * Base for widget executors: keeps the current model and the widget's id, and reaches the rest of
 * the UI only through events for model changes, dispatched actions and notifications. Each event
 * is raised only when something has subscribed.
 */
using OptoProductModuleApi.Dtos;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Redux;
using Redux;

namespace GeneralModuleUi.Mvvm.Module.ViewExecutor
{
    public abstract class AbstractWidgetViewExecutor<TModel> : IWidgetViewExecutor<TModel> where TModel : AbstractWidgetModel
    {
        public abstract void PostConstructor();

        public TModel Model { get; protected set; }

        public WidgetId WidgetId { get; set; }

        public virtual void ExecuteMenuItem(int actionItemId) { }

        public event System.Action<TModel> OnModelChange;
        public event System.Action<IAction> DispatchModel;
        public event System.Action<string, ENotificationType, int> ShowNotificationEvent;

        protected void Dispatch(IWidgetAction action)
        {
            // Stamps the action with this widget's id before it is dispatched.
            action.WidgetId = WidgetId;
            DispatchModel?.Invoke(action);
        }

        protected void Dispatch(params IWidgetAction[] actions)
        {
            // Several actions go out as one combined action carrying the widget id.
            DispatchModel?.Invoke(new EnumerableWidgetAction(WidgetId, actions));
        }

        protected void ShowNotification(string notificationText, ENotificationType notificationType, int notificationTimeMs = 5000) => ShowNotificationEvent?.Invoke(notificationText, notificationType, notificationTimeMs);

        protected void TriggerModelChanged(TModel model)
        {
            this.Model = model;
            OnModelChange?.Invoke(model);
        }
        
        /// <summary>
        /// Takes an object and casts with as, so anything that is not a TModel is stored and
        /// propagated as null.
        /// </summary>
        public void PropagateModelChange(object model)
        {
            TriggerModelChanged(model as TModel);
        }
        
        public AbstractWidgetModel MvvmModel => Model;
        
        public void Unregister() { }
    }
}
