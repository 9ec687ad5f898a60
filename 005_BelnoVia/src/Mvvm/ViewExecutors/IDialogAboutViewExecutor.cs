using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;

namespace BelnoVia.Mvvm.ViewExecutors
{
    /// <summary>
    /// Supplies the text and actions of the about dialog.
    /// </summary>
    public interface IDialogAboutViewExecutor : IViewExecutor<DialogAboutModel>
    { 
        string GetProductName();

        string GetVersion();

        string GetReleaseDate();

        string GetTrademark();

        string GetCopyright();

        string GetCompanyName();

        void GoToWebsite(string emailAddress);

        void GoToEmailClient(string webpage);

        void CopyVersionToClipBoard(string version);
    }
}
