/*
 * Builds the model for the single widget wrapper named by Id, which must be set before SelectModel
 * is called. It finds the wrapper state on the dashboard with the matching id and pairs it with
 * the view held for that widget, which must be a WPF UserControl.
 */
using System.Linq;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Redux;
using BelnoVia.Holders;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.State;
using Unity;

namespace BelnoVia.Redux.Selectors
{
    public class WidgetWrapperSelector : AbstractSelector, IWidgetWrapperSelector, ISelector<WidgetWrapperModel, ReduxState>
    {

        private IWidgetViewHolder _widgetViewHolder;
        [Dependency]
        public IWidgetViewHolder WidgetViewHolder { set => _widgetViewHolder = value; }

        public WidgetWrapperId Id { get; set; }

        public WidgetWrapperModel SelectModel(ReduxState state)
        {
            // Single throws unless exactly one dashboard has the id, and First throws if that
            // dashboard lacks the widget.
            WidgetWrapperState wrapperState = state.WorkspaceState.Dashboards.Single(dashboard => dashboard.Id == Id.DashboardId).WidgetList.First(widget => Equals(widget.WidgetWrapperId.WidgetId, Id.WidgetId));
            object widgetContent = _widgetViewHolder.GetView(Id.WidgetId);
            // The cast throws if the held view is not a UserControl.
            return new WidgetWrapperModel(wrapperState, (System.Windows.Controls.UserControl)widgetContent);
        }
    }
}
