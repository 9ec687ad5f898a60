/*
 * Main window view model that exposes window opacity, toolbox settings and a notification list for
 * binding. Its four commands collapse the left panel, open the about dialog, or add
 * firmware-update and recovery widgets through the view executor. Each time a MainWindowModel
 * arrives in OnViewExecutorChange, changed values are copied over. The notification list is
 * reconciled item by item using NotificationId rather than replaced, so bound views see individual
 * removals and additions. The child view models and dialog executor are Unity-injected properties,
 * filled in after construction.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using MaterialDesignThemes.Wpf;
using BelnoVia.Dto;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Redux.State;
using GeneralModuleUi.Mvvm;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Resources.Localization;
using OptoProductModuleApi.Dtos;
using Prism.Commands;
using Unity;

namespace BelnoVia.Mvvm.ViewModel
{
    public class MainWindowViewModel : AbstractViewModel<IMainWindowViewExecutor, MainWindowModel, ReduxState>
    {
        #region Attributes and Properties
        private ToolboxPropertiesModel _toolbox;
        /// <summary>
        /// Unity sets [Dependency] properties after the constructor has run, so they are still null
        /// inside the constructor and can only be used afterwards.
        /// </summary>
        [Dependency]
        public ProductViewModel ProductsViewModel { get; set; }

        [Dependency]
        public ElectronicsViewModel ElectronicsViewModel { get; set; }

        [Dependency]
        public SystemsViewModel SystemsViewModel { get; set; }

        [Dependency]
        public WorkspaceContainerViewModel WorkspaceContainerViewModel { get; set; }

        [Dependency]
        public DialogAboutViewModel DialogAboutViewModel { get; set; }

        [Dependency]
        public DialogInputViewExecutor DialogInputViewExecutor { get; set; }

        public System.Windows.Input.ICommand CollapseLeftPanelCommand { get; set; }
        public System.Windows.Input.ICommand OpenAboutDialogCommand { get; set; }
        public System.Windows.Input.ICommand OpenUpdateFirmwareWidgetCommand { get; set; }
        public System.Windows.Input.ICommand OpenRecoveryWidgetCommand { get; set; }

        private ObservableCollection<NotificationModel> _notifications = new ObservableCollection<NotificationModel>();

        private double _windowOpacity;
        private bool _toolboxResizeEnabled;

        #endregion

        #region Constructors

        public MainWindowViewModel()
        {
            // The lambdas read ViewExecutor only when a command is invoked, not when it is created
            // here.
            CollapseLeftPanelCommand = new DelegateCommand(() =>
            {
                ViewExecutor.CollapseLeftPanel();
            });
            OpenAboutDialogCommand = new RelayDialogCommand(parameter =>
            {
                OnOpenAboutDialog();
            });
            OpenUpdateFirmwareWidgetCommand = new RelayDialogCommand(parameter =>
            {
                OnOpenUpdateWidget();
            });
            OpenRecoveryWidgetCommand = new RelayDialogCommand(parameter =>
            {
                OnOpenRecoveryWidget();
            });
        }

        #endregion



        #region Properties

        private void OnOpenUpdateWidget()
        {
            // Closes the open drawer before the widget is added. With a null target, the routed
            // command starts from the element that holds keyboard focus.
            DrawerHost.CloseDrawerCommand.Execute(null, null);

            // The widget is identified by an EntityId whose numeric id is the WidgetItemTypes
            // value cast to long and whose name is the localized title.
            ViewExecutor.AddNotExistingWidget(new SystemState(
            new EntityId((long) WidgetItemTypes.UpdateFirmware, Localization.UpdateFirmware)));
        }

        private void OnOpenRecoveryWidget()
        {
            DrawerHost.CloseDrawerCommand.Execute(null, null);

            ViewExecutor.AddNotExistingWidget(new SystemState(
            new EntityId((long) WidgetItemTypes.RecoverDevice, Localization.RecoverDevice)));
        }

        private void OnOpenAboutDialog()
        {
            // Same order as the widget commands: the drawer is closed first, then the executor
            // opens the dialog.
            DrawerHost.CloseDrawerCommand.Execute(null, null);

            ViewExecutor.OpenAboutDialog();
        }

        public ToolboxPropertiesModel Toolbox
        {
            get => _toolbox;
            set => SetProperty(ref _toolbox, value);
        }

        public double WindowOpacity
        {
            get => _windowOpacity;
            set => SetProperty(ref _windowOpacity, value);
        }

        public bool ToolboxResizeEnabled
        {
            get => _toolboxResizeEnabled;
            set => SetProperty(ref _toolboxResizeEnabled, value);
        }

        public ObservableCollection<NotificationModel> Notifications
        {
            get => _notifications;
            set => SetProperty(ref _notifications, value);
        }

        #endregion

        #region Methods

        protected override void OnViewExecutorChange(MainWindowModel model)
        {
            if (model != null)
            {
                // The 0.001 tolerance skips reassigning for tiny floating-point differences: 0.8
                // against 0.8004 leaves the value alone, while 0.8 against 0.9 copies it.
                if (Math.Abs(WindowOpacity - model.WindowOpacity) > 0.001)
                {
                    WindowOpacity = model.WindowOpacity;
                }

                if (Toolbox != model.Toolbox)
                {
                    Toolbox = model.Toolbox;
                }

                if (ToolboxResizeEnabled != model.ToolboxResizeEnabled)
                {
                    ToolboxResizeEnabled = model.ToolboxResizeEnabled;
                }

                if (model.NotificationPropertiesState != null)
                {
                    // Except uses NotificationModel's own equality only to detect whether anything
                    // changed; the edits below match items by NotificationId instead.
                    var added = model.NotificationPropertiesState.Notifications.Except(Notifications).ToList();
                    var deleted = Notifications.Except(model.NotificationPropertiesState.Notifications).ToList();

                    // If Except reports differences but every NotificationId already exists on
                    // both sides, both lists below are empty and the collection is left unchanged.
                    if (added.Count != 0 || deleted.Count != 0)
                    {
                        // ToList materializes both sets before Notifications is modified, because
                        // enumerating the lazy queries while removing would throw
                        // InvalidOperationException. For example, with current ids {1, 2} and
                        // incoming {2, 3}, item 1 is removed, item 3 is added, and the existing
                        // instance for 2 is kept.
                        var itemsToDelete = Notifications.Where(notification =>
                            model.NotificationPropertiesState.Notifications.All(other =>
                                other.NotificationId != notification.NotificationId)).ToList();
                        var itemsToAdd = model.NotificationPropertiesState.Notifications.Where(notification =>
                            Notifications.All(other =>
                                other.NotificationId != notification.NotificationId)).ToList();

                        foreach (var item in itemsToDelete)
                        {
                            Notifications.Remove(item);
                        }

                        Notifications.AddRange(itemsToAdd);
                    }
                }
            }
        }

        #endregion
    }
}
