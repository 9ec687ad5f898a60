using System.Windows;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Grows a dashboard to hold its widgets.
    /// </summary>
    public class ResizeDashboardAction : IAction
    {
        public ResizeDashboardAction(long id, Size newSize)
        {
            Id = id;
            NewSize = newSize;
        }

        public long Id { get; }

        public Size NewSize { get; }
    }
}
