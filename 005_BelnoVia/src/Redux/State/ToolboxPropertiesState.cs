/*
 * Holds the toolbox panel's width and whether the panel is expanded.
 */
namespace BelnoVia.Redux.State
{
    public class ToolboxPropertiesState
    {
        public double Width { get; set; }
        public bool Expanded { get; set; }

        public ToolboxPropertiesState(double width, bool expanded)
        {
            Width    = width;
            Expanded = expanded;
        }
    }
}
