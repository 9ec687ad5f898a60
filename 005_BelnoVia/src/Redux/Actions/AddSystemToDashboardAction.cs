using BelnoVia.Dto;
using BelnoVia.Redux.State;
using GeneralModuleUi.Dto;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Places a system's widget on a dashboard; dashboard id -1 means the selected one.
    /// </summary>
    public class AddSystemToDashboardAction : IAction
    {
        /// <summary>
        /// Keeps the values as given; neither the widget id nor the dashboard id is checked here.
        /// </summary>
        public AddSystemToDashboardAction(WidgetId id, SystemState selected, WidgetContentState content, long dashboardId, bool parentScrollDisabled)
        {
            Id = id;
            Selected = selected;
            Content = content;
            DashboardId = dashboardId;
            ParentScrollDisabled = parentScrollDisabled;
        }

        public WidgetId Id { get; }

        public SystemState Selected { get; }

        public WidgetContentState Content { get; }

        public long DashboardId { get; }

        public bool ParentScrollDisabled { get; }
    }
}
