// Stand-in for MahApps.Metro (not served by any registry): the members the project calls, written from its callers.
// Walks one step up the element tree.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace MahApps.Metro.Controls
{
    public static class TreeHelper
    {
        /// <summary>
        /// The parent of <paramref name="child"/>: for a content element (a Run, a Paragraph...)
        /// the element whose content holds it, else its logical parent; for a visual its visual
        /// parent, else its logical parent. Null for null or a root.
        /// </summary>
        public static DependencyObject GetParentObject(DependencyObject child)
        {
            if (child == null)
            {
                return null;
            }

            if (child is ContentElement contentElement)
            {
                var contentParent = ContentOperations.GetParent(contentElement);
                if (contentParent != null)
                {
                    return contentParent;
                }

                return contentElement is FrameworkContentElement frameworkContentElement
                    ? frameworkContentElement.Parent
                    : LogicalTreeHelper.GetParent(contentElement);
            }

            if (child is Visual || child is Visual3D)
            {
                var visualParent = VisualTreeHelper.GetParent(child);
                if (visualParent != null)
                {
                    return visualParent;
                }
            }

            return child is FrameworkElement frameworkElement
                ? frameworkElement.Parent
                : LogicalTreeHelper.GetParent(child);
        }
    }
}
