/*
 * Platform system contract extending IDeviceSystem with a label and widget UI lookup by widget id,
 * optionally narrowed by electronic and product type.
 */
using GeneralModuleUi.Device;
using GeneralModuleUi.Dto;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Systems.UiDeviceSystems
{
    public interface IUiPlatformSystem : IDeviceSystem
    {
        string Label { get; }

        WidgetUi GetUiWidget(WidgetId widgetId);

        WidgetUi GetUiWidget(WidgetId widgetId, ElectronicType electronicType, ProductType productType);
    }
}
