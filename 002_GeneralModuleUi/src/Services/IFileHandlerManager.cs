/*
 * Gets file paths through open and save file dialogs, and gets a folder path.
 */
namespace GeneralModuleUi.Services {
    public interface IFileHandlerManager {
        string GetFilePathWithOpenFileDialog(string extension, string filter);

        string GetFilePathWithSaveFileDialog(string fileName, string extension, string filter);

        string GetFolderPath();
    }
}
