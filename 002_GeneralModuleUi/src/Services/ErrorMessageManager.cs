/*
 * Shows Windows Forms message boxes: errors with a stop icon and only an OK button, warnings with
 * OK and Cancel.
 */
using System.Windows;

namespace GeneralModuleUi.Services
{
    public class ErrorMessageManager : IErrorMessageManager
    {
        public void ShowErrorMessageBox(string errorMessage, string caption)
        {
            System.Windows.Forms.MessageBox.Show(errorMessage,
                caption, System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Stop);
        }

        public bool ShowWarningMessageBox(string warningMessage, string caption)
        {
            var result = System.Windows.Forms.MessageBox.Show(warningMessage, caption,
                System.Windows.Forms.MessageBoxButtons.OKCancel,
                System.Windows.Forms.MessageBoxIcon.Warning);
            // Any result other than OK, including Cancel or closing the box, counts as declining.
            return result == System.Windows.Forms.DialogResult.OK;
        }
    }
}
