/*
 * Supplies the view model for the widget base class by resolving TViewModel from a context
 * resolver, which Unity injects through the write-only ContextResolver1 property.
 */
using System.Windows.Controls;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using OptoProductModuleApi.Device;
using CylaTo.Module;
using Unity;

namespace GeneralModuleUi.Device {
    public abstract class AbstractUiModuleDeviceSystem<TCoreSystem, TViewModel, TView> : AbstractUiDeviceSystem<TCoreSystem, TViewModel, TView>, IUiDeviceSystem where TCoreSystem : IDeviceSystem, new() where TViewModel : IWidgetViewModel where TView : UserControl, new() {
        protected IContextResolver ContextResolver;

        [Dependency]
        public IContextResolver ContextResolver1 {
            set => ContextResolver = value;
        }

        /// <summary>
        /// ContextResolver stays null until property injection has run, so GetUiWidget needs a
        /// container-built instance.
        /// </summary>
        protected override TViewModel ResolveViewModel() {
            return ContextResolver.Resolve<TViewModel>();
        }
    }
}
