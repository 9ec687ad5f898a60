/*
 * Walks up the visual tree from an element to its nearest ancestor of type T, returning null when
 * there is none.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelnoVia.Resources
{
    public static class UiElementExtension
    {
        public static T FindParentElement<T>(this UIElement element)
                                             where T : UIElement
        {
            var parent = VisualTreeHelper.GetParent(element) as UIElement;
            // The start element itself is never tested. The walk also ends with null when a parent
            // is not a UIElement, because the as cast yields null there.
            while (!(parent is T) && parent != null)
                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            
            return (T)parent;
        }
    }
}
