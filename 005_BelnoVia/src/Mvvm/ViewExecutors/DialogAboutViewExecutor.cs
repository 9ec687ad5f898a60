/*
 * Backs the About dialog. The text getters pass straight through to the injected assembly-info
 * manager. The website and email methods hand a URL or a mailto URI to the shell through
 * Process.Start. Copying the version puts it on the clipboard and then shows a success
 * notification for the default five seconds.
 */
using System.Diagnostics;
using GeneralModuleUi.Mvvm.Platform;
using GeneralModuleUi.Redux;
using Unity;
using BelnoVia.Mvvm.Models;
using BelnoVia.Resources.Localization;
using Localization = BelnoVia.Resources.Localization.Localization;
using BelnoVia.Redux.Selectors;
using BelnoVia.Redux.State;
using BelnoVia.Services;
using System.Windows;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public class DialogAboutViewExecutor :
        AbstractNotificationEnabledViewExecutor<IDialogAboutSelector, DialogAboutModel, ReduxState>,
        IDialogAboutViewExecutor
    {
        private IAssemblyInfoManager _assemblyInfoManager;

        /// <summary>
        /// Unity sets this; every getter below dereferences the field, so injection must happen
        /// before any of them is called.
        /// </summary>
        [Dependency]
        public IAssemblyInfoManager AssemblyInfoManager
        {
            set { _assemblyInfoManager = value; }
        }

        public string GetProductName()
        {
            return _assemblyInfoManager.GetProductName();
        }
        public string GetVersion()
        {
            return _assemblyInfoManager.GetFormatedVersion();
        }

        public string GetReleaseDate()
        {
            return _assemblyInfoManager.GetAssemblyDate();
        }

        public string GetTrademark()
        {
            return _assemblyInfoManager.GetTrademark();
        }

        public string GetCompanyName()
        {
            return _assemblyInfoManager.GetCompanyName();
        }
        public void GoToWebsite(string url)
        {
            Process.Start(url);
        }

        public void GoToEmailClient(string emailAddress)
        {
            // Prefixing "mailto:" turns the plain address into a URI that the shell opens with the
            // default mail handler.
            Process.Start("mailto:" + emailAddress);
        }
        public void CopyVersionToClipBoard(string version)
        {
            Clipboard.SetText(version);
            // The notification is shown only after SetText returns, so an exception from the
            // clipboard skips it.
            ShowNotification(Localization.CopiedToClipboard, ENotificationType.Success);
        }

        public string GetCopyright()
        {
            return _assemblyInfoManager.GetCopyright();
        }

        protected override object GetRelatedTreeParts(ReduxState state)
        {
            return null;
        }
    }
}
