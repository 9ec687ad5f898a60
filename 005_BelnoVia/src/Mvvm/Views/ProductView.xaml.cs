/*
 * Connects four static routed commands (rename, refresh, show properties, safe remove) to commands
 * on the ProductViewModel held in DataContext, and handles the header's hover colour and
 * mouse-down context menus. The constructor adds the bindings after InitializeComponent. Each
 * command handler fetches the view model at the moment it runs by casting DataContext, so the
 * DataContext must be a ProductViewModel by then. The view model commands are always run with a
 * null parameter.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BelnoVia.Mvvm.ViewModel;
using BelnoVia.Utils;

namespace BelnoVia.Mvvm.Views
{
    /// <summary>
    /// Interaction logic for ProductView.xaml
    /// </summary>
    public partial class ProductView
    {
        public ProductView()
        {
            InitializeComponent();
            // Bindings on this control catch a routed command only when it is raised from this
            // view or from an element inside it.
            CommandBindings.Add(new CommandBinding(RenamingCommand, ExecuteRenaming));
            CommandBindings.Add(new CommandBinding(RefreshCommand, ExecuteRefresh));
            CommandBindings.Add(new CommandBinding(ShowPropertiesCommand, ExecuteShowingProperties));
            CommandBindings.Add(new CommandBinding(SafeRemoveCommand, ExecuteSafeRemove));
        }

        /// <summary>
        /// Shared by every instance; only the bindings added in the constructor are per instance.
        /// </summary>
        public static RoutedCommand RenamingCommand = new RoutedCommand();
        public static RoutedCommand RefreshCommand = new RoutedCommand();
        public static RoutedCommand ShowPropertiesCommand = new RoutedCommand();
        public static RoutedCommand SafeRemoveCommand = new RoutedCommand();

        private void ExecuteSafeRemove(object sender, ExecutedRoutedEventArgs e)
        {
            // Executed with a null parameter and without checking CanExecute first.
            GetViewModel().SafeRemoveCommand.Execute(null);
        }

        private void ExecuteRenaming(object sender, ExecutedRoutedEventArgs e)
        {
            GetViewModel().OpenRenameDialogCommand.Execute(null);
        }

        private void ExecuteShowingProperties(object sender, ExecutedRoutedEventArgs e)
        {
            GetViewModel().ShowPropetiesCommand.Execute(null);
        }

        private void ExecuteRefresh(object sender, ExecutedRoutedEventArgs e)
        {
            GetViewModel().RefreshProductCommand.Execute(null);
        }

        private ProductViewModel GetViewModel()
        {
            // A DataContext of another type throws InvalidCastException here; a null one makes the
            // caller throw NullReferenceException.
            return (ProductViewModel)DataContext;
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        private void Label_MouseEnter(object sender, MouseEventArgs e)
        {
            // A new brush is made on each hover; Label_MouseLeave restores the light foreground
            // colour.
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
            // Any mouse button press on the element goes to the shared context menu helper.
            OpenContextMenuUtils.OpenContextMenu(sender, e);
        }


    }
}
