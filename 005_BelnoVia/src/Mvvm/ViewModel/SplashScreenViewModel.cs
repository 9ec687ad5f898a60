using System.Windows;
using System.Windows.Input;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Redux.State;
using Prism.Commands;

namespace BelnoVia.Mvvm.ViewModel
{
    /// <summary>
    /// The splash screen dims the main window behind it while it is shown.
    /// </summary>
    public class SplashScreenViewModel : AbstractViewModel<ISplashScreenViewExecutor, SplashScreenModel, ReduxState>
    {
        public SplashScreenViewModel()
        {
            ToggleCommand = new DelegateCommand(() => ViewExecutor.ToggleShadow());
            // App.ShowApp opens the add-electronic dialog only when the splash screen returns true.
            AddElectronicCommand = new DelegateCommand<Window>(window => Close(window, true));
            CloseCommand = new DelegateCommand<Window>(window => Close(window, false));
        }

        public ICommand ToggleCommand { get; }
        public ICommand AddElectronicCommand { get; }
        public ICommand CloseCommand { get; }

        /// <summary>
        /// Turns off the shadow the loaded splash screen turned on, then closes it with the result.
        /// </summary>
        private void Close(Window window, bool result)
        {
            ToggleCommand.Execute(null);
            window.DialogResult = result;
        }

        protected override void OnViewExecutorChange(SplashScreenModel model)
        {
        }
    }
}
