/*
 * Connects the electronic properties core system to the properties widget view model and view,
 * labelled with localized Properties text.
 */
using BelnoVia.Mvvm.ViewModel;
using BelnoVia.Mvvm.Views;
using BelnoVia.Resources.Localization;
using BelnoVia.Systems.DeviceSystems;

namespace BelnoVia.Systems.UiDeviceSystems
{
    class ElectronicPropertiesUiDeviceSystem: AbstractUiPlatformDeviceSystem<
        ElectronicPropertiesDeviceSystem, PropertiesWidgetViewModel, PropertiesWidgetView>
    {
        public override string Label => Localization.Properties;
    }
}
