/*
 * Bundles widget actions into one action, setting every given action's WidgetId to the same id
 * before storing them.
 */
using System.Linq;
using GeneralModuleUi.Dto;

namespace GeneralModuleUi.Redux
{
    public class EnumerableWidgetAction : AbstractEnumerableAction<IWidgetAction>
    {
        public EnumerableWidgetAction(WidgetId widgetId, params IWidgetAction[] actions) :
            base(actions.Select(action =>
            {
                action.WidgetId = widgetId;
                return action;
            }).ToArray())
        { }
    }
}
