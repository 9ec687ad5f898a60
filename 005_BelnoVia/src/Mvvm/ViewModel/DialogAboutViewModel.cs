/*
 * Exposes the About dialog's product details and link actions to the view. Every displayed value
 * and every command is served by the view executor, so the view model holds almost no state of its
 * own. The commands pass localized website and email strings, or the current version text, to that
 * executor.
 */
using System.Windows.Input;
using GeneralModuleUi.Mvvm;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Redux.State;
using BelnoVia.Resources.Localization;
using Prism.Commands;

namespace BelnoVia.Mvvm.ViewModel
{
    public class DialogAboutViewModel : AbstractDialogViewModel<IDialogAboutViewExecutor, DialogAboutModel, ReduxState>
    {
        /// <summary>
        /// Backs CopiedOpen. The setter stores the value without raising a property-change
        /// notification, so the view only sees it when it reads the property again.
        /// </summary>
        private bool _copiedOpen;

        public override string Title => Localization.About;

        public DialogAboutViewModel()
        {
            GoToWebsiteCommand = new DelegateCommand(() =>
            {
                ViewExecutor.GoToWebsite(Localization.Webpage);
            });

            // Reads Version when the command runs, so the executor is queried again for the text
            // that goes to the clipboard.
            CopyVersionCommand = new DelegateCommand(() =>
            {
                ViewExecutor.CopyVersionToClipBoard(Version);
            });

            GoToEmailClientCommand = new DelegateCommand(() =>
            {
                ViewExecutor.GoToEmailClient(Localization.ContactEmail);
            });
        }

        public bool CopiedOpen
        {
            get => _copiedOpen;
            set => _copiedOpen = value;
        }

        /// <summary>
        /// None of these values are cached; each read calls the executor again, so they reflect
        /// whatever it returns at the moment the binding asks.
        /// </summary>
        public string ProductName => ViewExecutor.GetProductName();
        public string Version => ViewExecutor.GetVersion();
        public string ReleaseDate => ViewExecutor.GetReleaseDate();
        public string Trademark => ViewExecutor.GetTrademark();
        public string CompanyName => ViewExecutor.GetCompanyName();
        public string Copyright => ViewExecutor.GetCopyright();

        protected override void OnViewExecutorChange(DialogAboutModel model)
        {
        }

        public ICommand GoToWebsiteCommand { get; set; }
        public ICommand CopyVersionCommand { get; set; }
        public ICommand GoToEmailClientCommand { get; set; }
    }
}
