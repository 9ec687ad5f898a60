/*
 * Base class for view executors that can show a timed notification. ShowNotification maps the
 * notification type to a color and returns at once. A thread-pool task then dispatches an open
 * action tagged with a random id, waits the given time, and dispatches a close action carrying the
 * same id.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Media;
using GeneralModuleUi.Mvvm.Platform;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;
using OptoProductModuleApi.Dtos;


namespace BelnoVia.Mvvm.ViewExecutors
{
    public abstract class AbstractNotificationEnabledViewExecutor<TSelector, TModel, TRootState>
        : AbstractViewExecutor<TSelector, TModel, TRootState>
        where TSelector : ISelector<TModel, TRootState>
        where TRootState : ReduxState
    {
        /// <summary>
        /// One instance serves every ShowNotification call, and the same drawn id goes into both
        /// the open and the close action of a notification.
        /// </summary>
        private readonly Random random = new Random();

        public void ShowNotification(string notificationText, ENotificationType notificationType, int timeInMs = 5000)
        {
            var notificationColor = GetNotificationColor(notificationType);

            Task.Run(async () =>
            {
                var notificationId = random.Next();
                Store.Dispatch(new NotificationToggleOpenAction(true, notificationText, notificationColor,
                    notificationId));
                await Task.Delay(timeInMs);
                // The close action carries no text and the default color; with the default
                // timeInMs of 5000 it follows the open action by about five seconds.
                Store.Dispatch(new NotificationToggleOpenAction(false, null, default(Color), notificationId));
            });
        }
        private Color GetNotificationColor(ENotificationType notificationType)
        {
            switch (notificationType)
            {
                case ENotificationType.Error: { return Colors.Red; }
                case ENotificationType.Success: { return Colors.LimeGreen; }
                case ENotificationType.Warning: { return Colors.Gold; }
                // Types other than the three listed get default(Color), which is all channels
                // zero, including alpha.
                default: { return default(Color); }
            }
        }
    }
}
