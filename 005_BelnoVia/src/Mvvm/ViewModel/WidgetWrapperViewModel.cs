/*
 * Wraps one widget placed on a dashboard, exposing its position, size, header, hosted UI and
 * context-menu actions for binding. Geometry and content flow one way: each new WidgetWrapperModel
 * is copied into these properties in OnViewExecutorChange. The view's moves, resizes,
 * bring-to-front requests and closes are only forwarded to the executor, so on-screen values
 * change when the executor produces a new model. Context-menu picks are routed to the hosted
 * content view model.
 */
using System.Collections.Immutable;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Redux.State;
using Prism.Commands;

namespace BelnoVia.Mvvm.ViewModel
{
    public class WidgetWrapperViewModel : AbstractViewModel<IWidgetWrapperViewExecutor, WidgetWrapperModel, ReduxState>
    {
        private int _top;
        private int _left;
        private double _width;
        private double _height;
        private WidgetWrapperId _id;
        private UserControl _ui;
        private ImmutableList<ActionButtonContextMenuItem> _wrapperActionList;
        private string _widgetHeader;

        /// <summary>
        /// Must be assigned before a context-menu item is chosen, since menu actions are dispatched
        /// to it.
        /// </summary>
        public IWidgetViewModel ContentViewModel { get; set; }

        public ICommand ActionButtonContextMenuCommand { get; set; }
        public ICommand CloseButtonCommand { get; set; }

        public WidgetWrapperViewModel()
        {
            // Generic DelegateCommand, so the bound command parameter arrives typed as the chosen
            // ActionButtonContextMenuItem.
            ActionButtonContextMenuCommand =
                new DelegateCommand<ActionButtonContextMenuItem>(ContextMenuActionExecute);

            // Closes by the wrapper's current Id, as last received from the model.
            CloseButtonCommand = new DelegateCommand(() => { ViewExecutor.CloseWidget(Id); });
        }
        
        public void ResizeDashboard(long dashboardId, Size newSize)
        {
            ViewExecutor.ResizeDashboard(dashboardId, newSize);
        }

        private void ContextMenuActionExecute(ActionButtonContextMenuItem actionItem)
        {
            // Only the item's Id is handed on; the content view model decides what that id does.
            ContentViewModel.ExecuteMenuItem(actionItem.Id);
        }

        /// <summary>
        /// Every property goes through SetProperty, so only values that actually differ from the
        /// previous model raise change notifications.
        /// </summary>
        protected override void OnViewExecutorChange(WidgetWrapperModel wrapperModel)
        {
            Top = wrapperModel.Top;
            Left = wrapperModel.Left;
            Width = wrapperModel.Width;
            Height = wrapperModel.Height;
            Id = wrapperModel.WidgetWrapperId;
            // The header text is the name in the wrapped widget's id, not a separate caption
            // field.
            WidgetHeader = wrapperModel.WidgetWrapperId.WidgetId.Id.Name;
            Ui = wrapperModel.Ui;
            // The menu items come from the content's model, so the wrapper's menu follows whatever
            // the hosted widget offers.
            WrapperActionList = wrapperModel.Content.Model.ActionList;
        }
        
        /// <summary>
        /// Kept as int even though PositionChanged reports doubles; the model supplies the stored
        /// value.
        /// </summary>
        public int Top
        {
            get => _top;
            set => SetProperty(ref _top, value);
        }

        public int Left
        {
            get => _left;
            set => SetProperty(ref _left, value);
        }

        public double Width
        {
            get => _width;
            set => SetProperty(ref _width, value);
        }

        public double Height
        {
            get => _height;
            set => SetProperty(ref _height, value);
        }

        public WidgetWrapperId Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public string WidgetHeader
        {
            get => _widgetHeader;
            set => SetProperty(ref _widgetHeader, value);
        }

        public UserControl Ui
        {
            get => _ui;
            set => SetProperty(ref _ui, value);
        }

        public ImmutableList<ActionButtonContextMenuItem> WrapperActionList {
            get => _wrapperActionList;
            set => SetProperty(ref _wrapperActionList, value);
        }
        
        /// <summary>
        /// Does not set Left or Top itself; they change only when a new model comes back through
        /// OnViewExecutorChange.
        /// </summary>
        public void PositionChanged(double left, double top, WidgetWrapperId id)
        {
            ViewExecutor.PositionChanged(left, top, id);
        }
        
        /// <summary>
        /// Like PositionChanged, this reports the new size without changing Width or Height here.
        /// </summary>
        public void SizeChanged(double width, double height, WidgetWrapperId id)
        {
            ViewExecutor.SizeChanged(width, height, id);
        }
        
        internal void PropagateWidgetToTop(WidgetWrapperId widgetId)
        {
            ViewExecutor.PropagateWidgetToTop(widgetId);
        }
    }
}
