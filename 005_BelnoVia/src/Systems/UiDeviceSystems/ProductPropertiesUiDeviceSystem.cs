/*
 * Connects the product properties core system to the same properties widget types the electronic
 * variant uses, with the same label.
 */
using BelnoVia.Mvvm.ViewModel;
using BelnoVia.Mvvm.Views;
using BelnoVia.Resources.Localization;
using BelnoVia.Systems.DeviceSystems;

namespace BelnoVia.Systems.UiDeviceSystems
{
    public class ProductPropertiesUiDeviceSystem: AbstractUiPlatformDeviceSystem<
        ProductPropertiesDeviceSystem, PropertiesWidgetViewModel, PropertiesWidgetView>
    {
        public override string Label => Localization.Properties;
    }
}
