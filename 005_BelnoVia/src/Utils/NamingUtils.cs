/*
 * Builds display names for widgets and dashboard copies, and hands out dashboard names and ids
 * from two process-wide static counters.
 */
using BelnoVia.Redux.State;

namespace BelnoVia.Utils
{
    public static class NamingUtils
    {
        private static int _dashboardDisplayedNumber = 0;
        private static long _dashboardId = 0;
        
        
        public static string GetWidgetName(string systemLabel, string ownerLabel)
        {
            return systemLabel + " (" + ownerLabel + ")";
        }

        public static string GetDashboardCopyName(string originalName)
        {
            return originalName + " (Copy)";
        }
        
        public static string GetNewDashboardName()
        {
            // The counter is increased before it is formatted, so the first name is "Dashboard 1".
            _dashboardDisplayedNumber++;
            return $"Dashboard {_dashboardDisplayedNumber}";
        }
        
        public static long GetNewDashboardId()
        {
            // Pre-increment makes the first id 1, so 0 is never returned.
            return ++_dashboardId;
        }
    }
}
