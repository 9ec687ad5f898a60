using GeneralModuleUi.Dto;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Resizes a widget.
    /// </summary>
    public class ResizeWidgetAction : IAction
    {
        /// <summary>
        /// Width and height are kept as given; zero or negative is not rejected.
        /// </summary>
        public ResizeWidgetAction(int width, int height, WidgetWrapperId id)
        {
            Width = width;
            Height = height;
            Id = id;
        }

        public int Width { get; }

        public int Height { get; }

        public WidgetWrapperId Id { get; }
    }
}
