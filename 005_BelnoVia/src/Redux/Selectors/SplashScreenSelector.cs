/*
 * Returns a new splash screen model on each call without reading the state; it does not derive
 * from AbstractSelector.
 */
using GeneralModuleUi.Redux;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Selectors
{
    public class SplashScreenSelector : ISplashScreenSelector, ISelector<SplashScreenModel, ReduxState>
    {
        public SplashScreenModel SelectModel(ReduxState state)
        {
            return new SplashScreenModel();
        }
    }
}
