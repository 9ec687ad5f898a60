using System.Collections.Generic;

namespace BelnoVia.Mvvm.Models
{
	/// <summary>
	/// Holds the mutable notification list that MainWindowModel exposes as
	/// NotificationPropertiesState.
	/// </summary>
	public class NotificationPropertiesModel
	{
		public List<NotificationModel> Notifications { get; set; }

		public NotificationPropertiesModel(List<NotificationModel> notifications)
		{
			Notifications = notifications;
		}
	}
}
