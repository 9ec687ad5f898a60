using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Adds an empty dashboard and selects it.
    /// </summary>
    public class AddDashboardAction : IAction
    {
        public AddDashboardAction(string dashboardHeader, long dashboardId)
        {
            DashboardHeader = dashboardHeader;
            DashboardId = dashboardId;
        }

        public string DashboardHeader { get; }

        public long DashboardId { get; }
    }
}
