// Stand-in for MaterialDesignThemes.Wpf (not served by any registry): the members the project calls, written from its callers.
// A content host with a left drawer; the close command routed to it closes the drawer.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// Hosts its content and a left drawer. <see cref="CloseDrawerCommand"/>, routed from an
    /// element inside the host (or from the focused element when no target is given), sets
    /// <see cref="IsLeftDrawerOpen"/> to false.
    /// </summary>
    public class DrawerHost : ContentControl
    {
        public static readonly RoutedCommand CloseDrawerCommand =
            new RoutedCommand(nameof(CloseDrawerCommand), typeof(DrawerHost));

        public static readonly DependencyProperty IsLeftDrawerOpenProperty = DependencyProperty.Register(
            nameof(IsLeftDrawerOpen), typeof(bool), typeof(DrawerHost),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty LeftDrawerContentProperty = DependencyProperty.Register(
            nameof(LeftDrawerContent), typeof(object), typeof(DrawerHost), new PropertyMetadata(null));

        public DrawerHost()
        {
            CommandBindings.Add(new CommandBinding(CloseDrawerCommand, OnCloseDrawer));
        }

        public bool IsLeftDrawerOpen
        {
            get => (bool)GetValue(IsLeftDrawerOpenProperty);
            set => SetValue(IsLeftDrawerOpenProperty, value);
        }

        public object LeftDrawerContent
        {
            get => GetValue(LeftDrawerContentProperty);
            set => SetValue(LeftDrawerContentProperty, value);
        }

        private void OnCloseDrawer(object sender, ExecutedRoutedEventArgs e)
        {
            SetCurrentValue(IsLeftDrawerOpenProperty, false);
            e.Handled = true;
        }
    }
}
