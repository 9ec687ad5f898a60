using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Selects the dashboard at an index.
    /// </summary>
    public class SelectedDashboardChangedAction : IAction
    {
        public SelectedDashboardChangedAction(int selectedDashboardIndex)
        {
            SelectedDashboardIndex = selectedDashboardIndex;
        }

        public int SelectedDashboardIndex { get; }
    }
}
