/*
 * Lets a window view model react when its dialog opens.
 */
namespace GeneralModuleUi.Mvvm.Platform {
    public interface IWindowViewModel {
        void OnDialogOpen();
    }
}
