/*
 * Wraps the list of notification models to display.
 */
using System.Collections.Generic;
using BelnoVia.Mvvm.Models;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.State
{
    public class NotificationPropertiesState : AbstractCopy<NotificationPropertiesState>
    {
        /// <summary>
        /// This is a mutable List rather than an ImmutableList, so any change made through it is
        /// seen by every holder of the same instance.
        /// </summary>
        public List<NotificationModel> Notifications { get; set; }

        public NotificationPropertiesState(List<NotificationModel> notifications)
        {
            Notifications = notifications;
        }
    }
}
