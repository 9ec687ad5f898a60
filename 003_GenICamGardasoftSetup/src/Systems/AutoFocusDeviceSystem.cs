using GeneralModuleUi.Device;
using GenICamGardasoftSetup.Mvvm.ViewModels;
using GenICamGardasoftSetup.Mvvm.Views;
using GenICamGardasoftSetup.Resources;
using OptoProductModuleApi.Device;

namespace GenICamGardasoftSetup.Systems
{
    /// <summary>
    /// UI device system that offers the autofocus widget of the setup.
    /// </summary>
    public class AutoFocusUiDeviceSystem : AbstractUiModuleDeviceSystem<AutoFocusDeviceSystem, AutoFocusWidgetViewModel, AutoFocusWidgetView>
    {
        public override string Label => Localization.SystemName_Autofocus;
    }

    /// <summary>
    /// Device system of the autofocus setup; its id is the one the portfolio lists for
    /// GenICamGardasoftSetup.
    /// </summary>
    public class AutoFocusDeviceSystem : IDeviceSystem
    {
        public long Id => 1;
    }
}
