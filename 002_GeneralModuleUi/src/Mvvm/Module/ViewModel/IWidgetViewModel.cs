/*
 * Contract for a widget's view model. It exposes its executor and takes the widget id, which
 * GetUiWidget registers after binding the view. It subscribes and unsubscribes Redux dispatch and
 * notification callbacks, receives model changes and menu commands, and has hooks after
 * registration, closing and reopening.
 */
using System;
using OptoProductModuleApi.Dtos;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;

namespace GeneralModuleUi.Mvvm.Module.ViewModel {
    public interface IWidgetViewModel {
        IWidgetViewExecutor ViewExecutorPlatform { get; }

        void RegisterWidgetId(WidgetId id);

        void RegisterDispatch(Action<global::Redux.IAction> action);

        void RegisterNotification(Action<string, OptoProductModuleApi.Dtos.ENotificationType, int> action);

        void UnregisterDispatch(Action<global::Redux.IAction> action);

        void PropagateModelChange(AbstractWidgetModel changedModel);

        void ExecuteMenuItem(int actionItemId);

        void PostRegistration();

        void PostCloseWidget();

        void PostReopenWidget();
    }
}
