/*
 * Toolbox panel width and expand state, carried by MainWindowModel.Toolbox.
 */
namespace BelnoVia.Mvvm.Models
{
	public class ToolboxPropertiesModel
	{
		public double Width { get; set; }
        
		public bool Expanded { get; set; }

		public ToolboxPropertiesModel(double width, bool expanded)
		{
			Width = width;
			Expanded = expanded;
		}
	}
}
