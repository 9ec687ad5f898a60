// Stand-in for MaterialDesignThemes.Wpf (not served by any registry): the members the project calls, written from its callers.
// A small button with a content and a second "delete" click.
using System.Windows;
using System.Windows.Controls.Primitives;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// A button (<see cref="ButtonBase.Click"/>) that also raises <see cref="DeleteClick"/> when
    /// <see cref="OnDeleteClick"/> is called.
    /// </summary>
    public class Chip : ButtonBase
    {
        public static readonly RoutedEvent DeleteClickEvent = EventManager.RegisterRoutedEvent(
            nameof(DeleteClick), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Chip));

        public Chip()
        {
        }

        public event RoutedEventHandler DeleteClick
        {
            add => AddHandler(DeleteClickEvent, value);
            remove => RemoveHandler(DeleteClickEvent, value);
        }

        /// <summary>Raises <see cref="DeleteClick"/> from this chip.</summary>
        public virtual void OnDeleteClick()
        {
            RaiseEvent(new RoutedEventArgs(DeleteClickEvent, this));
        }
    }
}
