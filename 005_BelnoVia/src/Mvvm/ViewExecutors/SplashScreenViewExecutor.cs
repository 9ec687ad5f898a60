/*
 * Executor for the splash screen; its only action dispatches ToggleShadowWindowAction, the same
 * action RenameSelectedItem passes to OpenDialog.
 */
using System.Timers;
using GeneralModuleUi.Mvvm.Platform;
using GeneralModuleUi.Redux;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.Selectors;
using BelnoVia.Redux.State;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public class SplashScreenViewExecutor : AbstractViewExecutor<ISplashScreenSelector, SplashScreenModel, ReduxState>, ISplashScreenViewExecutor
    {
        public void ToggleShadow()
        {
            Dispatch(new ToggleShadowWindowAction());
        }

    }
}
