/*
 * Widget model showing key/value property strings beside an image control; it passes an empty
 * action array to the base, so the widget has no context-menu items.
 */
using System.Collections.Immutable;
using System.Collections.Generic;
using System.Windows.Controls;
using GeneralModuleUi.Mvvm.Module.Model;

namespace BelnoVia.Mvvm.Models
{
    public class PropertiesWidgetModel : AbstractWidgetModel
    {
	    public ImmutableList<KeyValuePair<string, string>> Properties;
	    public UserControl Image;
	    
	    public PropertiesWidgetModel(ImmutableList<KeyValuePair<string, string>> properties, object image) : base(new ActionButtonContextMenuItem[0])
	    {
		    Properties = properties;
		    // The cast throws InvalidCastException for any non-null argument that is not a
		    // UserControl; null passes through.
		    Image = (UserControl)image;
	    }
    }
}
