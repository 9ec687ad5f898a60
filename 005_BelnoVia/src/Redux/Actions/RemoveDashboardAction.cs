using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Removes the dashboard at an index.
    /// </summary>
    public class RemoveDashboardAction : IAction
    {
        public RemoveDashboardAction(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }
}
