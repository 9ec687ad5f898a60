/*
 * Untyped side of a widget executor. It raises Redux actions through DispatchModel and
 * notifications through ShowNotificationEvent, and exposes the widget model and WidgetId. It also
 * receives model changes and menu commands, and has a post-construction hook.
 */
using System;
using OptoProductModuleApi.Dtos;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Platform;

namespace GeneralModuleUi.Mvvm.Module.ViewExecutor {
    public interface IWidgetViewExecutor {
        event Action<global::Redux.IAction> DispatchModel;
        event Action<string, OptoProductModuleApi.Dtos.ENotificationType, int> ShowNotificationEvent;

        void PropagateModelChange(object model);

        AbstractWidgetModel MvvmModel { get; }

        WidgetId WidgetId { get; set; }

        void ExecuteMenuItem(int actionItemId);

        void PostConstructor();
    }

    /// <summary>
    /// A widget view executor that publishes its model of type TModel.
    /// </summary>
    public interface IWidgetViewExecutor<TModel> : IViewExecutor<TModel>, IWidgetViewExecutor {
    }
}
