/*
 * Shows error and warning message boxes; only the warning box returns a bool.
 */
namespace GeneralModuleUi.Services {
    public interface IErrorMessageManager {
        void ShowErrorMessageBox(string errorMessage, string caption);

        bool ShowWarningMessageBox(string warningMessage, string caption);
    }
}
