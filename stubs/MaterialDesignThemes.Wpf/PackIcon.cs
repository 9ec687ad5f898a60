// Stand-in for MaterialDesignThemes.Wpf (not served by any registry): the members the project calls, written from its callers.
// An icon control that only keeps which icon it shows; it draws nothing.
using System.Windows;
using System.Windows.Controls;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// The icon names the project uses, in code and as strings bound to <see cref="PackIcon.Kind"/>.
    /// </summary>
    public enum PackIconKind
    {
        ArrowExpandDown,
        ArrowExpandUp,
        ChevronLeft,
        ChevronRight,
        ArrowDownDropCircle,
        ArrowRightDropCircle,
        ArrowLeftDropCircle,
        ArrowUpDropCircle
    }

    /// <summary>A control that holds an icon kind.</summary>
    public class PackIcon : Control
    {
        public static readonly DependencyProperty KindProperty = DependencyProperty.Register(
            nameof(Kind), typeof(PackIconKind), typeof(PackIcon),
            new FrameworkPropertyMetadata(default(PackIconKind), FrameworkPropertyMetadataOptions.AffectsRender));

        public PackIcon()
        {
        }

        public PackIconKind Kind
        {
            get => (PackIconKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }
    }
}
