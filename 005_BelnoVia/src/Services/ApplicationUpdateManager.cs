/*
 * Checks on a background task whether a newer build is published on a web page and, if the user
 * agrees, opens a progress window that handles the download. The current version comes from the
 * injected AssemblyInfoManager. The page is fetched with a WebClient prepared by InitializeClient,
 * and the newest version is parsed out of the first matching link. Any failure after the version
 * read is logged and otherwise swallowed, so a check never throws back to the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using log4net;
using BelnoVia.Resources.Localization;
using Localization = BelnoVia.Resources.Localization.Localization;
using BelnoVia.Services.Update;
using Unity;

namespace BelnoVia.Services
{
    /// <summary>
    /// The update manager checks if there are any new versions for the software available, and manages the acquisition of those new versions.
    /// </summary>
    public class ApplicationUpdateManager : IApplicationUpdateManager
    {
        /// <summary>
        /// Logger for updater.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        public const string DownloadFileName = "Instalation.zip";

        public const string UnzipedFileFolder = "Unziped/";

        /// <summary>
        /// Downloaded files destination folder.
        /// </summary>
        public static string DownloadFolderFullPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Velrolio/Velrolio Cockpit/Update/";

        /// <summary>
        /// Injected by Unity. It must be set before CheckForUpdate runs, because the task
        /// dereferences it without a null check.
        /// </summary>
        [Dependency]
        public IAssemblyInfoManager AssemblyInfoManager { private get; set; }

        /// <inheritdoc/>
        public void CheckForUpdate()
        {

            // The task is not awaited, so CheckForUpdate returns at once and gives the caller no
            // result or exception.
            Task.Run(() =>
            {
                
                // Read before the try block, so an exception from this call is not covered by the
                // catch below.
                var currenAssemblyVersion = AssemblyInfoManager.GetProjectsAssemblyVersion();
                try
                {
                    using (var client = new WebClient())
                    {
                        
                        // Deletes any earlier download folder and its contents before each check,
                        // so leftovers from a previous update never mix with a new one.
                        if (Directory.Exists(DownloadFolderFullPath))
                        {
                            Directory.Delete(DownloadFolderFullPath, true);
                        }

                        InitializeClient(client);

                        // Carriage returns become spaces before the text is split on newlines.
                        // Only the first line containing the product title is used.
                        var latestVersionInfo = client.DownloadString("https://www.velrolio.com/software-center")
                            .Replace('\r', ' ').Split('\n').FirstOrDefault(line => line.Contains("Velrolio Cockpit"));

                        if (latestVersionInfo != null)
                        {
                            // Skips past 'href="', which is 6 characters, to reach the start of
                            // the link. The link then ends at the next double quote.
                            var latestVersionLink = latestVersionInfo.Substring(latestVersionInfo.IndexOf("href=\"", StringComparison.Ordinal) + 6);
                            var latestLink = latestVersionLink.Substring(0, latestVersionLink.IndexOf('"'));

                            // The 17 is the length of "Velrolio_Cockpit_"; e.g.
                            // ".../Velrolio_Cockpit_2.3.1.zip" yields "2.3.1" between that prefix
                            // and ".zip".
                            var startVersionIndex = latestLink.IndexOf("Velrolio_Cockpit_", StringComparison.Ordinal) + 17;
                            var endVersionIndex = latestLink.IndexOf(".zip", StringComparison.Ordinal);
                            // The Version constructor throws on a malformed string, and the catch
                            // below logs that.
                            var latestVersion = new Version(latestLink.Substring(startVersionIndex, endVersionIndex - startVersionIndex));

                            if (latestVersion.CompareTo(currenAssemblyVersion) > 0 &&
                                MessageBox.Show($"{currenAssemblyVersion.Major}.{currenAssemblyVersion.Minor}.{currenAssemblyVersion.Build} → {latestVersion}{Environment.NewLine}{Environment.NewLine}{Localization.UpdateApplicationMessage}", Localization.UpdateApplicationTitle, MessageBoxButton.YesNo) ==
                                MessageBoxResult.Yes)
                            {
                                // Recreated right after the earlier deletion, so the progress
                                // window starts with an empty folder.
                                Directory.CreateDirectory(DownloadFolderFullPath);
                                // WPF creates windows only on the UI thread, not on this pool thread.
                                Application.Current.Dispatcher.Invoke(() => new UpdateProgressWindow(latestLink).ShowDialog());
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                   Logger.Error(exception);
                }

            });
        }

        /// <summary>
        /// Sets browser-style Accept, Accept-Language and User-Agent headers on the client. The
        /// values keep their leading space as written.
        /// </summary>
        private static void InitializeClient(WebClient client)
        {
            client.Headers.Add("Accept-Language", " en-US");
            client.Headers.Add("Accept", " text/html, application/xhtml+xml, */*");
            client.Headers.Add("User-Agent",
                "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)");
        }

    }
}
