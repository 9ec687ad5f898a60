/*
 * Crash dialog that shows an exception message, a stack trace and an optional loader exception.
 * The user can close it, or send a report, which opens a mailto link. The report reads its texts
 * back from the labels, and the loader exception is included only if the constructor left its
 * label visible. Subject and body share one GUID and the version string from GetFormatVersion.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using BelnoVia.Resources.Localization;
using Localization = BelnoVia.Resources.Localization.Localization;

namespace BelnoVia.Mvvm.Views
{
    /// <summary>
    /// Interaction logic for CrashReportWindow.xaml
    /// </summary>
    public partial class CrashReportWindow : Window
    {
        public CrashReportWindow(string exceptionMessage, string stackTrace, string loaderException)
        {
            InitializeComponent();

            ExceptionMessage.Content = exceptionMessage;
            StackTrace.Content = stackTrace;

            if (!string.IsNullOrEmpty(loaderException))
            {
                LoaderException.Content = loaderException;
            }
            else
            {
                // Collapsing the label here also drops the loader exception from the mailed
                // report, because GetException checks this visibility.
                LoaderException.Visibility = Visibility.Collapsed;
            }
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void SendReportButton_OnClick(object sender, RoutedEventArgs e)
        {
            Process.Start(GetMailProcess());
        }

        private string GetMailProcess()
        {
            // One GUID appears in both the subject and the body of the same report.
            Guid guid = Guid.NewGuid();
            string formatVersion = GetFormatVersion();
            string mailSubject = GetMailSubject(formatVersion, guid);
            string mailBody = GetMailBody(formatVersion, guid);
            // Builds a mailto URI for the default mail client; subject and body are
            // URL-encoded.
            return "mailto:"+ Localization.CrashReportEmail + "?Subject=" + Uri.EscapeDataString(mailSubject) + "&Body=" + mailBody;
        }

        private string GetMailSubject(string formatVersion, Guid guid)
        {
            return
                $"{Localization.CrashReport}, {Localization.AppName}, {DateTime.UtcNow}, {formatVersion}, {guid}";
        }

        private string GetMailBody(string formatVersion, Guid guid)
        {
            // Line breaks are first reduced to \n so that existing \r\n pairs are not doubled,
            // then all turned into \r\n before escaping. For example, "a\r\nb\nc" becomes
            // "a\r\nb\r\nc".
            return Uri.EscapeDataString(($"{Localization.CrashReport}\n" +
                   $"{Localization.Application}: {Localization.AppName}\n" +
                   $"{Localization.Date}: {DateTime.UtcNow}\n" +
                   $"{Localization.Version}: {formatVersion}\n" +
                   $"{Localization.Guid}: {guid}\n" +
                   $"{Localization.UnhandledException}:\n{GetException()}")
                .Replace("\r\n", "\n").Replace("\n", "\r\n"));
        }

        private string GetException()
        {
            string exception = ExceptionMessage.Content + Environment.NewLine + StackTrace.Content;
            if (LoaderException.Visibility != Visibility.Collapsed)
            {
                return exception + Environment.NewLine + LoaderException.Content;
            }

            return exception;
        }

        private string GetFormatVersion()
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            // Yields Major.Minor.Build followed by revision, date and type in parentheses; D2 pads
            // the date to at least two digits, so 7 becomes 07.
            return $"{version.Major}.{version.Minor}.{version.Build} ({BelnoVia.Common.Properties.Version.Revision}-" +
                   $"{BelnoVia.Common.Properties.Version.Date:D2}-" +
                   $"{BelnoVia.Common.Properties.Version.Type})";
        }
    }
}
