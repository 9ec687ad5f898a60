/*
 * Wraps the WPF open and save file dialogs and the Windows Forms folder browser, returning the
 * chosen path, or null when the user cancels.
 */
using Microsoft.Win32;

namespace GeneralModuleUi.Services
{
    public class FileHandlerManager : IFileHandlerManager
    {
        public string GetFilePathWithOpenFileDialog(string extension, string filter)
        {
            var fileDialog = new OpenFileDialog
            {
                DefaultExt = extension,
                Filter = filter,
                CheckPathExists = true
            };

            // ShowDialog returns a nullable bool, so only an explicit true counts as confirmed;
            // false or null means cancelled.
            if (fileDialog.ShowDialog() == true)
            {
                return fileDialog.FileName;
            }

            return null;
        }

        public string GetFilePathWithSaveFileDialog(string fileName, string extension, string filter)
        {
            var saveFileDialog = new SaveFileDialog
            {
                FileName = fileName,
                DefaultExt = extension,
                Filter = filter,
                AddExtension = true,
                CheckPathExists = true
            };

            if (saveFileDialog.ShowDialog() == true)
            {
                return saveFileDialog.FileName;
            }

            return null;
        }

        public string GetFolderPath()
        {
            var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            var result = folderBrowserDialog.ShowDialog();
            // A blank or whitespace selection is treated like cancelling.
            if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
            {
                return folderBrowserDialog.SelectedPath;
            }
            return null;
        }
    }
}
