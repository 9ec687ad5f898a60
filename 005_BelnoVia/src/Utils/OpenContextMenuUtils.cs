/*
 * Mouse-button event handler that opens a DockPanel's context menu on left press.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace BelnoVia.Utils
{
    public static class OpenContextMenuUtils
    {
        public static void OpenContextMenu(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (sender is DockPanel panel && panel.ContextMenu != null)
                {
                    panel.ContextMenu.IsOpen = true;
                    panel.ContextMenu.Visibility = System.Windows.Visibility.Visible;
                    panel.ContextMenu.PlacementTarget = panel;
                }
            }

            // Set even when no menu opened, so the routed event stops reaching further handlers
            // for every mouse button.
            e.Handled = true;
        }
    }
}
