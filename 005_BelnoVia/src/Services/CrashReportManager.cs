using System;
using System.Reflection;
using System.Text;
using log4net;
using BelnoVia.Mvvm.Views;
using CrashReportWindow = BelnoVia.Mvvm.Views.CrashReportWindow;
using UnhandledExceptionEventArgs = System.UnhandledExceptionEventArgs;

namespace BelnoVia.Services
{
    /// <summary>
    /// Used to catch runtime errors and display them for user.
    /// </summary>
    public class CrashReportManager : ICrashReportManager
    {
        /// <summary>
        ///  Logger  for outputting important logs form crash report manager.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// Initialize the listener for global unhandled exceptions.
        /// </summary>
        public void InitializeListeners()
        {
            // Covers exceptions on any thread of the domain; WinForms UI thread exceptions arrive
            // through the second handler.
            AppDomain.CurrentDomain.UnhandledException += GlobalUnhandledExceptionHandler;
            System.Windows.Forms.Application.ThreadException += GlobalThreadExceptionHandler;
        }

        /// <summary>
        /// Handling globally unhandled exceptions of the application domain.
        /// </summary>
        private void GlobalUnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is cast directly, so a non-Exception object thrown here would fail
            // in the cast.
            Exception ex = (Exception)e.ExceptionObject;
            if (System.Threading.Thread.CurrentThread.GetApartmentState() == System.Threading.ApartmentState.STA)
            {
                StoreException(ex);
                return;
            }

            // The crash dialog needs an STA thread, so it is shown on a dedicated one.
            var dialogThread = new System.Threading.Thread(() => StoreException(ex));
            dialogThread.SetApartmentState(System.Threading.ApartmentState.STA);
            dialogThread.Start();
            dialogThread.Join();
        }

        /// <summary>
        /// Handling globally unhandled exceptions in the UI.
        /// </summary>
        private void GlobalThreadExceptionHandler(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            StoreException(e.Exception);
        }

        /// <summary>
        /// Takes the global unhandled exception and takes care of showing the custom crash report dialog.
        /// </summary>
        private void StoreException(Exception ex)
        {
            StringBuilder sb = new StringBuilder();

            // A type-load failure keeps its real causes in LoaderExceptions, so each one is logged
            // and collected for the dialog.
            if (ex is ReflectionTypeLoadException reflectEx)
            {
                foreach (var exSub in reflectEx.LoaderExceptions)
                {
                    Logger.Error(exSub.ToString());
                    sb.AppendLine(exSub.Message);
                }
            }

            Logger.Error(ex.ToString());

            // The dialog is modal; device cleanup runs only after the user closes it.
            CrashReportWindow crashReportWindow = new CrashReportWindow(ex.Message, ex.ToString(), sb.ToString());
            crashReportWindow.ShowDialog();
            // Releases every connected device so none is left in an active state after a crash.
            new ExitCleanUpManager().CleanUpDevices();
        }
    }
}
