/*
 * Base for platform UI device systems that ties a core device system, a widget view model and a
 * user-control view together. It also exposes the result as IUiPlatformSystem. View models are
 * resolved through the injected platform context resolver, so that dependency must be injected
 * before a widget is built.
 */
using GeneralModuleUi.Device;
using BelnoVia.Mvvm.ViewModel;
using EvmeVo.Services;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Platform;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using Unity;

namespace BelnoVia.Systems.UiDeviceSystems
{
    public abstract class AbstractUiPlatformDeviceSystem<TCoreSystem, TViewModel, TView>
        : AbstractUiDeviceSystem<TCoreSystem, TViewModel, TView>, IUiPlatformSystem
        where TCoreSystem : IDeviceSystem, new()
        where TViewModel : GeneralModuleUi.Mvvm.Platform.IPlatformWidgetViewModel
        where TView : System.Windows.Controls.UserControl, new()
    {
        protected IPlatformContextResolver ContextResolver;
        
        [Dependency]
        public IPlatformContextResolver PlatformContextResolver
        {
            set => this.ContextResolver = value;
        }
        
        protected override TViewModel ResolveViewModel()
        {
            return ContextResolver.Resolve<TViewModel>();
        }

        /// <summary>
        /// The widget learns the electronic and product it serves before it is shown.
        /// </summary>
        public WidgetUi GetUiWidget(WidgetId widgetId, ElectronicType electronicType, ProductType productType)
        {
            var widget = GetUiWidget(widgetId);
            var viewModel = (IPlatformWidgetViewModel) widget.ViewModel;
            // The electronic and product types are registered before PostCreatingWidget runs, so
            // that hook can already use them.
            viewModel.RegisterElectronicProductType(electronicType, productType);
            viewModel.PostCreatingWidget();
            return widget;
        }
    }
}
