/*
 * Splash screen executor contract over SplashScreenModel, with one call that toggles its shadow.
 */
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public interface ISplashScreenViewExecutor : IViewExecutor<SplashScreenModel>
    {
        void ToggleShadow();
    }
}
