/*
 * Boots the application by setting the UI culture, loading the core container, building and
 * registering the Redux store, initializing the core and then starting platform services. The
 * store's initial state has empty lists throughout and a single starting dashboard. Store
 * registration and platform start-up both resolve services from
 * ApplicationCoreLoader.IoCContainer, so they run after core.Load.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Reflection;
using System.Threading;
using log4net;
using BelnoVia.Dto;
using BelnoVia.General;
using BelnoVia.Mvvm.Models;
using BelnoVia.Properties;
using BelnoVia.Redux.State;
using BelnoVia.Resources.Localization;
using BelnoVia.Utils;
using EvmeVo.Dtos;
using EvmeVo.Services;
using Redux;
using Unity;
using Unity.Resolution;
using UnityContainerExtensions = Unity.UnityContainerExtensions;

namespace BelnoVia.Services
{
    public class ApplicationLoader
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void Load()
        {
            // Runs first so that resources read later, such as the dashboard's localized name, use
            // the configured culture.
            SetCulture();
            Logger.Info("Application is Booting!");
            var core = new ApplicationCoreLoader();
            core.Load(new PlatformRegistrar(), Settings.Default.IsDevelopment);
            RegisterRedux();

            core.Initialize();

            InitializePlatform();
        }

        private void InitializePlatform()
        {
            // Error-dialog triggers and port polling are initialized before the update check runs.
            UnityContainerExtensions.Resolve<IErrorDialogTriggerManager>(ApplicationCoreLoader.IoCContainer).Initialize();
            UnityContainerExtensions.Resolve<IPollingOfPortsManager>(ApplicationCoreLoader.IoCContainer).Initialize();
            UnityContainerExtensions.Resolve<IApplicationUpdateManager>(ApplicationCoreLoader.IoCContainer).CheckForUpdate();
        }

        private void SetCulture()
        {
            // Only the UI culture changes, so number and date formatting keep the thread's
            // existing culture; an unknown culture name in settings throws
            // CultureNotFoundException.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Settings.Default.Culture);
        }

        private void RegisterRedux()
        {
            var contextResolver = UnityContainerExtensions.Resolve<IPlatformContextResolver>(ApplicationCoreLoader.IoCContainer);
            var combineReducers = contextResolver.Resolve<GeneralModuleUi.Redux.ICombineReducers<ReduxState>>();
            // Registers reducers once for each module context id, so the combined reducer covers
            // every module the resolver returns.
            foreach (var moduleReducers in contextResolver.ResolveAll<ModuleContextDto>())
            {
                combineReducers.RegisterReducers(moduleReducers.Id);
            }

            var initialState = GetInitialState();

            var store = new Store<ReduxState>(
                combineReducers.Execute,
                initialState
            );

            // Registered as an instance, so every later resolve of IStore<ReduxState> returns this
            // same store.
            UnityContainerExtensions.RegisterInstance(ApplicationCoreLoader.IoCContainer, typeof(IStore<ReduxState>), store);

            Logger.Info("Redux registered!");
        }

        private static ReduxState GetInitialState()
        {
            return new ReduxState(
                new AppWindow(
                    1,
                    new NotificationPropertiesState(
                        new List<NotificationModel>()
                    )),
                GetToolboxInitialState(),
                GetWorkspaceInitialState(),
                GetDialogInitialState()
            );
        }

        private static DialogState GetDialogInitialState()
        {
            return new DialogState(
                ImmutableList<EthernetDeviceDetailDto>.Empty,
                true,
                ImmutableList<SetupDetailDto>.Empty,
                true,
                ImmutableList<DeviceDetailDto>.Empty
                );
        }

        private static ToolboxState GetToolboxInitialState()
        {
            var toolboxPropertiesState = new ToolboxPropertiesState(205, true);

            var electronics = new ElectronicsState(
                ImmutableList<ElectronicItemState>.Empty,
                true, null);

            var products = new ProductsState(
                ImmutableList<ProductItemState>.Empty,
                true,
                null,
                false);

            var deviceSystems = new DeviceSystemsState
            (
                ImmutableList<SystemState>.Empty,
                true
            );

            return new ToolboxState(toolboxPropertiesState, electronics, products, deviceSystems);
        }

        private static WorkspaceState GetWorkspaceInitialState()
        {
            // Starts with exactly one dashboard that has a fresh id and no widgets; its two size
            // values are NaN rather than numbers, and a null localized name falls back to an empty
            // string.
            var dashboards = ImmutableList.Create(new DashboardState(
                Localization.Dashboard ?? "",
                ImmutableList<WidgetWrapperState>.Empty,
                NamingUtils.GetNewDashboardId(),
                double.NaN,
                double.NaN));

            var minimizedworkspaceWidgets = ImmutableList<WidgetHolderItem>.Empty;

            return new WorkspaceState(dashboards, minimizedworkspaceWidgets, 0);
        }
    }
}
