/*
 * Bundles the main window's opacity, notification list, toolbox width and expand state, and
 * whether the toolbox may be resized. All four properties are get-only, so a change needs a new
 * instance; MainWindowViewExecutor takes it as its model type.
 */
using EvmeVo.Dtos;

namespace BelnoVia.Mvvm.Models
{
    public class MainWindowModel
    {
	    public double WindowOpacity { get; }
	    
	    public NotificationPropertiesModel NotificationPropertiesState { get; }
	    
	    public ToolboxPropertiesModel Toolbox { get; }

	    public bool ToolboxResizeEnabled { get; }
	    
	    public MainWindowModel(double windowOpacity, NotificationPropertiesModel notificationPropertiesState, ToolboxPropertiesModel toolbox, bool toolboxResizeEnabled)
	    {
		    WindowOpacity = windowOpacity;
		    NotificationPropertiesState = notificationPropertiesState;
		    Toolbox = toolbox;
		    ToolboxResizeEnabled = toolboxResizeEnabled;
	    }
    }
}
