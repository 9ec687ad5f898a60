using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Adds a copy of the selected dashboard after it.
    /// </summary>
    public class DuplicateDashboardAction : IAction
    {
        public DuplicateDashboardAction(string dashboardHeader, long dashboardId)
        {
            DashboardHeader = dashboardHeader;
            DashboardId = dashboardId;
        }

        public string DashboardHeader { get; }

        public long DashboardId { get; }
    }
}
