using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Windows;

namespace BelnoVia.Services.Update
{
    /// <summary>
    /// Downloads the new release into the update folder with its progress shown, unpacks it and
    /// starts its installer, which replaces this application.
    /// </summary>
    public partial class UpdateProgressWindow : Window
    {
        private readonly string _downloadLink;

        public UpdateProgressWindow(string downloadLink)
        {
            _downloadLink = downloadLink;
            InitializeComponent();
        }

        private void UpdateProgressWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            var client = new WebClient();
            // WebClient raises its events on the thread that started the download, here the UI
            // thread, so the bar is set directly.
            client.DownloadProgressChanged += (o, args) => DownloadProgress.Value = args.ProgressPercentage;
            client.DownloadFileCompleted += Install;
            client.DownloadFileAsync(new Uri(_downloadLink),
                ApplicationUpdateManager.DownloadFolderFullPath + ApplicationUpdateManager.DownloadFileName);
        }

        /// <summary>
        /// Runs when the download ends, failed or not; the client is disposed either way.
        /// </summary>
        private void Install(object sender, AsyncCompletedEventArgs e)
        {
            ((WebClient) sender).Dispose();
            // On failure nothing is unpacked and the window just closes.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, Title);
                Close();
                return;
            }

            var folder = ApplicationUpdateManager.DownloadFolderFullPath + ApplicationUpdateManager.UnzipedFileFolder;
            // Throws if a file it would write already exists in the folder.
            ZipFile.ExtractToDirectory(ApplicationUpdateManager.DownloadFolderFullPath + ApplicationUpdateManager.DownloadFileName, folder);
            // Takes the first exe or msi found in any subfolder, in the order the file system
            // lists them.
            var installer = Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories)
                .FirstOrDefault(file => file.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)
                                        || file.EndsWith(".msi", StringComparison.OrdinalIgnoreCase));
            if (installer != null)
            {
                Process.Start(installer);
                // Only shuts down when an installer was found; otherwise the window closes and the
                // application keeps running.
                Application.Current.Shutdown();
            }

            Close();
        }
    }
}
