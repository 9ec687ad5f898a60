/*
 * Builds the main window model from window opacity, notifications, and the toolbox width and
 * expanded flag. Toolbox resizing is enabled exactly when the toolbox is expanded, since the same
 * flag feeds both values.
 */
using GeneralModuleUi.Redux;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Selectors
{
    public class MainWindowSelector : AbstractSelector, IMainWindowSelector, ISelector<MainWindowModel, ReduxState>
    {
        public MainWindowModel SelectModel(ReduxState state)
        {
            return new MainWindowModel(
            windowOpacity: state.AppWindow.WindowOpacity,
            notificationPropertiesState: new NotificationPropertiesModel(state.AppWindow.NotificationPropertiesState.Notifications),
            toolbox: new ToolboxPropertiesModel(state.ToolboxState.ToolboxProperties.Width, state.ToolboxState.ToolboxProperties.Expanded),
            toolboxResizeEnabled: state.ToolboxState.ToolboxProperties.Expanded);
        }
    }
}
