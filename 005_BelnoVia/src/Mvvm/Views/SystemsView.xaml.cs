/*
 * Runs the CloseAll command of the SystemsViewModel in DataContext through a static routed command
 * bound in the constructor. It also sets the header border colour on hover and opens context menus
 * on mouse down.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BelnoVia.Mvvm.ViewModel;
using BelnoVia.Utils;

namespace BelnoVia.Mvvm.Views
{
    /// <summary>
    /// Interaction logic for SystemsView.xaml
    /// </summary>
    public partial class SystemsView
    {
        public SystemsView()
        {
            InitializeComponent();
            // Bound after InitializeComponent; only routed commands raised inside this view reach
            // the handler.
            CommandBindings.Add(new CommandBinding(CloseAllCommand, CloseAllWidgets));
        }

        public static RoutedCommand CloseAllCommand = new RoutedCommand();

        private void CloseAllWidgets(object sender, ExecutedRoutedEventArgs e)
        {
            // Runs the view model command with a null parameter and skips CanExecute.
            GetViewModel().CloseAllCommand.Execute(null);
        }

        private SystemsViewModel GetViewModel()
        {
            // The cast throws if DataContext holds another type; if it is null, the caller's
            // member access fails.
            return (SystemsViewModel)DataContext;
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        private void Label_MouseEnter(object sender, MouseEventArgs e)
        {
            // Mouse enter sets the highlight colour; Label_MouseLeave sets the light foreground
            // colour back.
            HeaderLabel.BorderBrush = new SolidColorBrush(OptoProductConstants.VelrolioBlue);
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        private void Label_MouseLeave(object sender, MouseEventArgs e)
        {
            HeaderLabel.BorderBrush = new SolidColorBrush(OptoProductConstants.BodyLightForeground);
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            OpenContextMenuUtils.OpenContextMenu(sender, e);
        }

    }
}
