/*
 * Connects the recovery core system to the recovery widget view model and view, labelled with the
 * localized RecoverDevice text.
 */
using System.Windows.Controls;
using BelnoVia.Mvvm.ViewModel;
using BelnoVia.Mvvm.Views;
using BelnoVia.Resources.Localization;
using BelnoVia.Systems.DeviceSystems;

namespace BelnoVia.Systems.UiDeviceSystems
{
    public class RecoveryUiDeviceSystem: AbstractUiPlatformDeviceSystem<
        RecoveryDeviceSystem, RecoveryWidgetViewModel, RecoveryWidgetView>
    {
        public override string Label => Localization.RecoverDevice;
    }
}
