/*
 * Widget view executor whose model is updated repeatedly, with calls to start, stop and restart
 * that updating.
 */
using GeneralModuleUi.Mvvm.Platform;

namespace GeneralModuleUi.Mvvm.Module.ViewExecutor {
    public interface IPeriodicModelUpdateWidgetViewExecutor<TModel> : IWidgetViewExecutor<TModel>, IViewExecutor<TModel>, IWidgetViewExecutor {
        void StartUpdatingModel();

        void StopUpdatingModel();

        void RestartUpdatingModel();
    }
}
