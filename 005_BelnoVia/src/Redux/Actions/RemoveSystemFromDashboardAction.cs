using GeneralModuleUi.Dto;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Removes a widget from its dashboard.
    /// </summary>
    public class RemoveSystemFromDashboardAction : IAction
    {
        public RemoveSystemFromDashboardAction(WidgetWrapperId widgetId)
        {
            WidgetId = widgetId;
        }

        public WidgetWrapperId WidgetId { get; }
    }
}
