/*
 * Extends a device system with a display label and a way to build a widget UI for a widget id.
 */
using GeneralModuleUi.Dto;
using OptoProductModuleApi.Device;

namespace GeneralModuleUi.Device {
    public interface IUiDeviceSystem : IDeviceSystem {
        string Label { get; }

        WidgetUi GetUiWidget(WidgetId widgetId);
    }
}
