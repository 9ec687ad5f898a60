/*
 * Redux action that carries a settable WidgetId.
 */
using GeneralModuleUi.Dto;
using IAction = Redux.IAction;

namespace GeneralModuleUi.Redux {
    public interface IWidgetAction : IAction {
        WidgetId WidgetId { get; set; }
    }
}
