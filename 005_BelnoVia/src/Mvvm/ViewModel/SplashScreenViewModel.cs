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
        }

        public ICommand ToggleCommand { get; }

        protected override void OnViewExecutorChange(SplashScreenModel model)
        {
        }
    }
}
