/*
 * Holds window-level display state: the window's opacity, the notification state it shows and the
 * two scroll offsets.
 */
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.State
{
    public class AppWindow : AbstractCopy<AppWindow>
    {
        public double WindowOpacity { get; set; }
        public NotificationPropertiesState NotificationPropertiesState { get; set; }
        /// <summary>
        /// The constructor does not set the scroll offsets, so they start at 0 until assigned.
        /// </summary>
        public double ScrollHorizontalOffset { get; set; }
        public double ScrollVerticalOffset { get; set; }

        public AppWindow(double windowOpacity, NotificationPropertiesState notificationPropertiesState)
        {
            WindowOpacity = windowOpacity;
            NotificationPropertiesState = notificationPropertiesState;
        }
    }
}
