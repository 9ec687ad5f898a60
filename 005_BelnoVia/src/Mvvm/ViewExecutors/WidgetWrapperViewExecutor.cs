/*
 * Turns user actions on one widget frame into store actions: moving, resizing, raising to the top,
 * closing and resizing the dashboard. The wrapper id given to the constructor is written into the
 * selector when it initializes, so the selector follows that one wrapper.
 */
using System.Windows;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Dto;
using BelnoVia.Holders;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.Selectors;
using BelnoVia.Redux.State;
using Unity;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public class WidgetWrapperViewExecutor
            : AbstractViewExecutor<IWidgetWrapperSelector, WidgetWrapperModel, Redux.State.ReduxState>,
            IWidgetWrapperViewExecutor
    {
        private WidgetWrapperId _id;

        private ISystemsViewExecutor _systemsViewExecutor;
        private IWidgetViewHolder _widgetViewHolder;

        [Dependency]
        public ISystemsViewExecutor SystemsViewExecutor
        {
            set { _systemsViewExecutor = value; }
        }

        [Dependency]
        public IWidgetViewHolder WidgetViewHolder
        {
            set { _widgetViewHolder = value; }
        }

        public WidgetWrapperViewExecutor(WidgetWrapperId widgetWrapperIdId)
        {
            _id = widgetWrapperIdId;
        }

        protected override void InitializeSelector()
        {
            Selector.Id = _id;
        }

        /// <summary>
        /// The int casts truncate fractional values, so 120.9 becomes 120; SizeChanged treats width
        /// and height the same way.
        /// </summary>
        public void PositionChanged(double left, double top, WidgetWrapperId id)
        {
            Dispatch(new MoveWidgetAction((int) left, (int) top, id));
        }

        public void SizeChanged(double width, double height, WidgetWrapperId id)
        {
            Dispatch(new ResizeWidgetAction((int) width, (int) height, id));
        }

        /// <summary>
        /// The widget's close hook runs only when the holder reports this as the widget's last
        /// occurrence. The view is unregistered in every case, then removed from the dashboard, and
        /// the systems list is refreshed.
        /// </summary>
        public void CloseWidget(WidgetWrapperId widgetid)
        {
            if (_widgetViewHolder.IsWidgetsLastOccurrence(widgetid.WidgetId))
            {
                _widgetViewHolder.GetWidgetViewModel(widgetid.WidgetId).PostCloseWidget();
            }

            _widgetViewHolder.UnregisterView(widgetid);
            Dispatch(new RemoveSystemFromDashboardAction(widgetid));
            _systemsViewExecutor.Refresh();
        }

        public void ResizeDashboard(long dashboardId, Size newSize)
        {
            Dispatch(new ResizeDashboardAction(dashboardId, newSize));
        }

        public void PropagateWidgetToTop(WidgetWrapperId widgetId)
        {
            Dispatch(new PropagateWidgetToTopAction(widgetId));
        }
    }
}
