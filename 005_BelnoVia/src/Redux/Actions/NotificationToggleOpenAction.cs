using System.Windows.Media;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Opens a notification, or closes the one with this id.
    /// </summary>
    public class NotificationToggleOpenAction : IAction
    {
        /// <summary>
        /// Text and colour must be passed even when closing; the id picks the notification.
        /// </summary>
        public NotificationToggleOpenAction(bool isOpened, string notificationText, Color notificationBackground, long notificationId)
        {
            IsOpened = isOpened;
            NotificationText = notificationText;
            NotificationBackground = notificationBackground;
            NotificationId = notificationId;
        }

        public bool IsOpened { get; }

        public string NotificationText { get; }

        public Color NotificationBackground { get; }

        public long NotificationId { get; }
    }
}
