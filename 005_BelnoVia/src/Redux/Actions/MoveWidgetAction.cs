using GeneralModuleUi.Dto;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Moves a widget on its dashboard.
    /// </summary>
    public class MoveWidgetAction : IAction
    {
        /// <summary>
        /// Left and top are kept as given; negative values are not rejected here.
        /// </summary>
        public MoveWidgetAction(int left, int top, WidgetWrapperId id)
        {
            Left = left;
            Top = top;
            Id = id;
        }

        public int Left { get; }

        public int Top { get; }

        public WidgetWrapperId Id { get; }
    }
}
