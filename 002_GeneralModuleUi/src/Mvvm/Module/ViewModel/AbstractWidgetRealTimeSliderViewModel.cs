/*
 * Adds SetWhenAvailable, which allows only one setTask per FloatDataModel to run at a time; a call
 * arriving while one is running returns immediately and its action is dropped.
 */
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
            // Locks on the data object itself so checking and clearing IsSet is one step.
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

            // IsSet is restored when the task finishes, whether or not setTask throws.
            try
            {
                // setTask runs on a thread-pool thread, not the caller's.
                await Task.Factory.StartNew(setTask);
            }
            finally
            {
                lock (data)
                {
                    data.IsSet = true;
                }
            }
        }
    }
}
