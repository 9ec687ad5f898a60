/*
 * Widget view executor that can fetch values from the device asynchronously, returning a Task.
 */
using System.Threading.Tasks;
using GeneralModuleUi.Mvvm.Platform;

namespace GeneralModuleUi.Mvvm.Module.ViewExecutor {
    public interface IDeviceValuesWidgetViewExecutor<TModel> : IWidgetViewExecutor<TModel>, IViewExecutor<TModel>, IWidgetViewExecutor {
        Task GetValuesFromDevice();
    }
}
