using GeneralModuleUi.Redux;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Selectors
{
    public class MainWindowSelector : AbstractSelector, IMainWindowSelector, ISelector<MainWindowModel, ReduxState>
    {
        /// <summary>
        /// Toolbox expansion is passed both inside ToolboxPropertiesModel and as a separate
        /// argument.
        /// </summary>
        public MainWindowModel SelectModel(ReduxState state)
        {
            return new MainWindowModel(
            appWindowOpacity: state.AppWindow.WindowOpacity,
            notificationProperties: new NotificationPropertiesModel(state.AppWindow.NotificationPropertiesState.Notifications),
            toolboxProperties: new ToolboxPropertiesModel(state.ToolboxState.ToolboxProperties.Width, state.ToolboxState.ToolboxProperties.Expanded),
            toolboxExpanded: state.ToolboxState.ToolboxProperties.Expanded);
        }
    }
}
