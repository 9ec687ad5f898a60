using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Keeps the dashboard's scroll position, where new widgets are placed.
    /// </summary>
    public class SaveScrollPositionAction : IAction
    {
        public SaveScrollPositionAction(double scrollHorizontal, double scrollVertical)
        {
            ScrollHorizontal = scrollHorizontal;
            ScrollVertical = scrollVertical;
        }

        public double ScrollHorizontal { get; }

        public double ScrollVertical { get; }
    }
}
