/*
 * Starts the WPF application in a fixed order. Crash-report listeners are set up first. Then base
 * startup runs, the application loader runs, and a cleanup handler is attached to process exit.
 * ShowApp then resolves the main view model from ApplicationCoreLoader.IoCContainer and shows the
 * main window. After that it shows a modal splash dialog owned by that window, and a true result
 * from the splash runs the add-electronic command.
 */
using System;
using System.Reflection;
using System.Windows;
using log4net;
using BelnoVia.Mvvm.ViewModel;
using BelnoVia.Mvvm.Views;
using BelnoVia.Services;
using EvmeVo.Services;
using Unity;

namespace BelnoVia
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        private readonly ICrashReportManager _crashReportManager = new CrashReportManager();
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected override void OnStartup(StartupEventArgs e)
        {
            this._crashReportManager.InitializeListeners();

            base.OnStartup(e);

            // Runs before ShowApp, which resolves every window and view model it uses from
            // ApplicationCoreLoader.IoCContainer.
            new ApplicationLoader().Load();

            Logger.Info("Application started!");

            System.AppDomain.CurrentDomain.ProcessExit +=
                new ExitCleanUpManager().OnApplicationExitCleanUp;
            
            this.ShowApp();
        }

        private void ShowApp()
        {
            var viewModel = ApplicationCoreLoader.IoCContainer.Resolve<MainWindowViewModel>();
            // The main window is shown before the splash because ShowSplashScreen uses
            // Current.MainWindow as the splash dialog's owner.
            ShowMainScreen(viewModel);
            var showAddElectronicDialog = ShowSplashScreen();
            // ShowDialog returns bool?, so only an explicit true opens the add-electronic dialog;
            // false or null does nothing.
            if (showAddElectronicDialog == true)
            {
                viewModel.ElectronicsViewModel.AddElectronicCommand.Execute(null);
            }
        }

        private static void ShowMainScreen(MainWindowViewModel viewModel)
        {
            var mainWindow = ApplicationCoreLoader.IoCContainer.Resolve<MainWindow>();

            mainWindow.DataContext = viewModel;

            mainWindow.Show();
        }

        private static bool? ShowSplashScreen()
        {
            var splashScreenWindow = ApplicationCoreLoader.IoCContainer.Resolve<SplashScreenWindow>();
            var splashScreenViewModel = ApplicationCoreLoader.IoCContainer.Resolve<SplashScreenViewModel>();

            // Setting the owner keeps the modal splash above the main window.
            splashScreenWindow.Owner = Current.MainWindow;

            splashScreenWindow.DataContext = splashScreenViewModel;

            return splashScreenWindow.ShowDialog();
        }
    }
}
