/*
 * Executor contract for the wrapper around a dashboard widget, reporting moves, resizes, closing
 * and bringing a widget to the top. Every per-widget call names its target by WidgetWrapperId.
 */
using System.Windows;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public interface IWidgetWrapperViewExecutor : IViewExecutor<WidgetWrapperModel>
    {
        void PositionChanged(double left, double top, WidgetWrapperId id);

        void SizeChanged(double width, double height, WidgetWrapperId id);

        void CloseWidget(WidgetWrapperId widgetWrapperId);

        /// <summary>
        /// Unlike the other calls, this one addresses a whole dashboard by its long id and takes
        /// the new size as a WPF Size.
        /// </summary>
        void ResizeDashboard(long dashboardId, Size newSize);

        void PropagateWidgetToTop(WidgetWrapperId widgetId);
    }
}
