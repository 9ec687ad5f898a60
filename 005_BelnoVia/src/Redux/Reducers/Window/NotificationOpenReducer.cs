/*
 * Opens or closes a notification in the app window. Opening appends a new notification stacked
 * below the last one; closing removes the notification with the given Id.
 */
using System.Linq;
using GeneralModuleUi.Redux;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Reducers.Window
{
    public class NotificationOpenReducer : AbstractReducer<ReduxState, NotificationToggleOpenAction>
    {
        protected override ReduxState ExecuteReducer(ReduxState state, NotificationToggleOpenAction action)
        {
            var newState = state.Copy();
            newState.AppWindow = newState.AppWindow.Copy();
            newState.AppWindow.NotificationPropertiesState = newState.AppWindow.NotificationPropertiesState.Copy();
            // ToList builds a new List, so the Add and Remove below change only the new state's
            // collection.
            newState.AppWindow.NotificationPropertiesState.Notifications = newState.AppWindow.NotificationPropertiesState.Notifications.ToList();
            if(action.IsOpened)
            {
                var lastNotification = newState.AppWindow.NotificationPropertiesState.Notifications.LastOrDefault();
                // The first notification sits at 10, and each later one sits 50 below the last:
                // 10, 60, 110.
                var yNotificationOffset = lastNotification != null ? lastNotification.NotificationVerticalOffset + 50 : 10;
                newState.AppWindow.NotificationPropertiesState.Notifications.Add(new NotificationModel(notificationOpened: true,
                    notificationText: action.NotificationText,
                    notificationBackground: action.NotificationBackground,
                    notificationId: action.NotificationId,
                    notificationVerticalOffset: yNotificationOffset));
                return newState;
            }
            // The other offsets are not recomputed on close, so after closing the one at 60, the
            // next one opened sits at 160. A missing Id leaves the list unchanged, and
            // SingleOrDefault throws if the Id appears twice.
            var notificationToClose = newState.AppWindow.NotificationPropertiesState.Notifications.SingleOrDefault(notification => notification.NotificationId == action.NotificationId);
            if(notificationToClose != null)
            {
                newState.AppWindow.NotificationPropertiesState.Notifications.Remove(notificationToClose);
            }

            return newState;
        }
    }
}
