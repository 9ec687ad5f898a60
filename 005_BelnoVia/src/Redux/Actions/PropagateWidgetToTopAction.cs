using GeneralModuleUi.Dto;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Brings a widget to the front of its dashboard.
    /// </summary>
    public class PropagateWidgetToTopAction : IAction
    {
        public PropagateWidgetToTopAction(WidgetWrapperId id)
        {
            Id = id;
        }

        public WidgetWrapperId Id { get; }
    }
}
