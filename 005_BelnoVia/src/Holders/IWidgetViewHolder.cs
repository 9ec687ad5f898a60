/*
 * Contract for a registry that looks up widget views and view models by WidgetId and wrapper view
 * models by WidgetWrapperId. ProductViewExecutor fetches a widget's view model to close it before
 * calling UnregisterView for its wrapper.
 */
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using BelnoVia.Mvvm.ViewModel;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Holders
{
    public interface IWidgetViewHolder
    {
        void RegisterView(WidgetId id, object view, IWidgetViewModel executor);
        
        object GetView(WidgetId id);
        
        IWidgetViewModel GetWidgetViewModel(WidgetId id);

        void UnregisterView(WidgetWrapperId id);

        WidgetWrapperViewModel GetViewModel(WidgetWrapperId widgetId);
        
        bool IsWidgetsLastOccurrence(WidgetId id);
        
        bool WidgetAlreadyOnOtherDashboard(WidgetId id);
    }
}
