using System;
using System.Threading.Tasks;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using Unity;

namespace GeneralModuleUi.Mvvm.Module.ViewModel
{
    public abstract class AbstractWidgetRealTimeSliderViewModel<TViewExecutor, TModel, TViewModel> :
        AbstractWidgetViewModel<TViewExecutor, TModel, TViewModel>
        where TViewExecutor : IWidgetViewExecutor<TModel>
        where TModel : AbstractWidgetModel
        where TViewModel : AbstractWidgetViewModel<TViewExecutor, TModel, TViewModel>
    {
        protected async Task SetWhenAvailable(FloatDataModel data, Action setTask)
        {
            // IsSet acts as a busy flag: while one task runs, later calls are dropped rather than
            // queued.
            lock (data)
            {
                if (data.IsSet)
                {
                    data.IsSet = false;
                }
                else
                {
                    return;
                }
            }

            // IsSet is restored only when the task completes; if setTask throws, it stays false
            // and later calls are ignored.
            await Task.Factory.StartNew(setTask);
            
            lock (data)
            {
                data.IsSet = true;
            }
        }
    }
}
