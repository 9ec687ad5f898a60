/*
 * Drives the main window from the Redux store: it names the state parts the window depends on,
 * dispatches a collapse action for the toolbox and opens the About dialog. Adding widgets comes
 * from AbstractAddRemoveWidgetViewExecutor.
 */
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewModel;
using BelnoVia.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.Selectors;
using BelnoVia.Redux.State;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public class MainWindowViewExecutor : AbstractAddRemoveWidgetViewExecutor<IMainWindowSelector, MainWindowModel, ReduxState>, IMainWindowViewExecutor
    {
	    protected override object GetRelatedTreeParts(ReduxState state)
	    {
		    // Returns a tuple of the slices this view reads; ToolboxProperties.Expanded is listed
		    // alongside ToolboxProperties itself.
		    return (state.AppWindow.NotificationPropertiesState,
			    state.AppWindow.WindowOpacity,
			    state.ToolboxState.ToolboxProperties,
			    state.ToolboxState.ToolboxProperties.Expanded);
	    }

	    public void CollapseLeftPanel()
	    {
		    Dispatch(new CollapseToolboxAction());
	    }
	    
	    /// <summary>
	    /// The About dialog is opened together with a ToggleShadowWindowAction dispatched through
	    /// OpenDialog.
	    /// </summary>
	    public void OpenAboutDialog() => 
		    OpenDialog(DialogService.OpenDialogFromTemplate<DialogAboutViewModel>, new ToggleShadowWindowAction());

    }
}
