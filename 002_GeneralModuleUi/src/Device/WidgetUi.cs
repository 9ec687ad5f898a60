/*
 * Holds the parts of a created widget: its view object, its view model and its executor. Only the
 * view is fixed after construction; the other two can be replaced.
 */
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GeneralModuleUi.Mvvm.Module.ViewModel;

namespace GeneralModuleUi.Device {
    public class WidgetUi {
        public WidgetUi(object uiComponent, IWidgetViewModel viewModel, IWidgetViewExecutor executor) {
            View = uiComponent;
            Executor = executor;
            ViewModel = viewModel;
        }

        public object View { get; }

        public IWidgetViewExecutor Executor { get; set; }

        public IWidgetViewModel ViewModel { get; set; }
    }
}
