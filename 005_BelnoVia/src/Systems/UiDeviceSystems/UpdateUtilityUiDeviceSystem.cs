/*
 * Connects the update-utility core system to the update widget view model and view, labelled with
 * the localized UpdateFirmware text.
 */
using BelnoVia.Mvvm.ViewModel;
using BelnoVia.Mvvm.Views;
using BelnoVia.Resources.Localization;
using BelnoVia.Systems.DeviceSystems;

namespace BelnoVia.Systems.UiDeviceSystems
{
    public class UpdateUtilityUiDeviceSystem : AbstractUiPlatformDeviceSystem<UpdateUtilityDeviceSystem,
        UpdateUtilityWidgetViewModel, UpdateUtilityWidgetView>
    {
        public override string Label => Localization.UpdateFirmware;
    }
}
