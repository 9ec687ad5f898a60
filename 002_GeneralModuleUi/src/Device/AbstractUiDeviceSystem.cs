/*
 * Builds the UI for a device system. A subclass supplies the view model, and GetUiWidget creates a
 * TView bound to it and registers the widget id on that view model. It then bundles view, view
 * model and the view model's executor into a WidgetUi.
 */
using System.Windows.Controls;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using OptoProductModuleApi.Device;

namespace GeneralModuleUi.Device {
    public abstract class AbstractUiDeviceSystem<TCoreSystem, TViewModel, TView> where TCoreSystem : IDeviceSystem, new() where TViewModel : IWidgetViewModel where TView : UserControl, new() {
        public abstract string Label { get; }

        protected abstract TViewModel ResolveViewModel();

        public WidgetUi GetUiWidget(WidgetId widgetId) {
            var viewModel = ResolveViewModel();
            var view = new TView {
                DataContext = viewModel
            };
            viewModel.RegisterWidgetId(widgetId);
            return new WidgetUi(view, viewModel, viewModel.ViewExecutorPlatform);
        }

        /// <summary>
        /// Each read constructs a fresh TCoreSystem just to return its Id.
        /// </summary>
        public long Id => new TCoreSystem().Id;
    }
}
