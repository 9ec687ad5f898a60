/*
 * Describes one notification popup: whether it is open, its text, background colour, numeric id
 * and vertical offset. Color is the WPF media struct, so the background is copied by value on
 * assignment.
 */
using System.Windows.Media;

namespace BelnoVia.Mvvm.Models
{
	public class NotificationModel
	{
		public NotificationModel(bool notificationOpened, string notificationText, Color notificationBackground, long notificationId, int notificationVerticalOffset)
		{
			NotificationOpened = notificationOpened;
			NotificationText = notificationText;
			NotificationBackground = notificationBackground;
			NotificationId = notificationId;
			NotificationVerticalOffset = notificationVerticalOffset;
		}
        
		public bool NotificationOpened { get; set; }

		public string NotificationText { get; set; }

		public Color NotificationBackground { get; set; }

		public long NotificationId { get; set; }
		
		public int NotificationVerticalOffset { get; set; }
	}
}
