/*
 * Connects four static routed commands (rename, disconnect all, disconnect one, show properties)
 * to commands on the ElectronicsViewModel held in DataContext, and handles the header's hover
 * colour and mouse-down context menus. The constructor adds the command bindings after
 * InitializeComponent. Each command handler reads the view model on demand by casting DataContext,
 * so the DataContext must be an ElectronicsViewModel whenever a command fires. The view model
 * commands are always run with a null parameter.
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
    /// Interaction logic for ElectronicsView.xaml
    /// </summary>
    public partial class ElectronicsView
    {
        public ElectronicsView()
        {
            InitializeComponent();
            // The bindings sit on this control, so a routed command reaches these handlers only
            // when it is raised from this view or an element inside it.
            CommandBindings.Add(new CommandBinding(RenamingCommand, ExecuteRenaming));
            CommandBindings.Add(new CommandBinding(DisconnectAllCommand, ExecuteDisconnectAll));
            CommandBindings.Add(new CommandBinding(DisconnectCommand, Disconnect));
            CommandBindings.Add(new CommandBinding(ShowPropertiesCommand, ExecuteShowingProperties));
        }

        /// <summary>
        /// Static, so every instance shares one command object, while each instance registers its
        /// own binding in the constructor.
        /// </summary>
        public static RoutedCommand RenamingCommand = new RoutedCommand();
        public static RoutedCommand DisconnectAllCommand = new RoutedCommand();
        public static RoutedCommand DisconnectCommand = new RoutedCommand();
        public static RoutedCommand ShowPropertiesCommand = new RoutedCommand();

        private void ExecuteRenaming(object sender, ExecutedRoutedEventArgs e)
        {
            // The view model command receives no parameter and its CanExecute is not consulted
            // here.
            GetViewModel().OpenRenameDialogCommand.Execute(null);
        }

        private void ExecuteShowingProperties(object sender, ExecutedRoutedEventArgs e)
        {
            GetViewModel().ShowPropetiesCommand.Execute(null);
        }

        private void ExecuteDisconnectAll(object sender, ExecutedRoutedEventArgs e)
        {
            GetViewModel().DisconnectAllElectronicsCommand.Execute(null);
        }

        private void Disconnect(object sender, ExecutedRoutedEventArgs e)
        {
            GetViewModel().DisconnectElectronicCommand.Execute(null);
        }


        private ElectronicsViewModel GetViewModel()
        {
            // A direct cast: a DataContext of another type throws InvalidCastException, and a null
            // DataContext makes the caller's member access throw NullReferenceException.
            return (ElectronicsViewModel)DataContext;
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        private void Label_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover highlight; Label_MouseLeave puts back the light foreground colour, and each
            // call creates a new brush.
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
            // Every mouse button press here is passed to the shared helper along with its event
            // args.
            OpenContextMenuUtils.OpenContextMenu(sender, e);
        }
    }
}
