using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BelnoVia.General;
using BelnoVia.Redux.State;
using BelnoVia.Services;
using CylaTo.Module;
using GeneralModuleCore.Services;
using ICC_4c_Pwm.Module;
using EvmeVo.Dtos;
using EvmeVo.Services;
using GeneralModuleUi.Redux;
using Redux;
using Unity;

namespace BelnoVia.Tests.BelnoVia
{
    /// <summary>
    /// Starts the program as ApplicationLoader does, by default in development mode, without what needs WPF
    /// at run time: the core with the platform registrar, the Redux store and the portfolio, but
    /// not the platform services (port polling, update check). The store starts from the
    /// program's initial state but for the notification list, whose models carry WPF colours that
    /// don't load under Mono. MEF reads every type of a module, and a module's views don't load
    /// under Mono either, so the modules are registered as ApplicationCoreLoader registers the ones
    /// MEF finds.
    /// </summary>
    public static class Program
    {
        private static object InitialState(string part) =>
            typeof(ApplicationLoader).GetMethod(part, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

        private static readonly IModuleRegistrar[] Modules = {new Icc4CPwmRegistrar()};

        private static MethodInfo CoreLoaderStep(string name) =>
            typeof(ApplicationCoreLoader).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);

        public static UnityContainer Start(bool isDevelopment = true)
        {
            Directory.CreateDirectory("Modules");
            var core = new ApplicationCoreLoader();
            core.Load(new PlatformRegistrar(), isDevelopment);
            var modules = new List<IModuleRegistrar>(Modules);
            CoreLoaderStep("RegisterModulesUnity").Invoke(core, new object[] {modules, isDevelopment});
            CoreLoaderStep("RegisterSingletonAcrossModules").MakeGenericMethod(typeof(IPollingPauseManager))
                .Invoke(core, new object[] {modules, new PollingPauseManager()});

            var container = ApplicationCoreLoader.IoCContainer;
            var contextResolver = container.Resolve<IPlatformContextResolver>();
            var combineReducers = contextResolver.Resolve<ICombineReducers<ReduxState>>();
            foreach (var module in contextResolver.ResolveAll<ModuleContextDto>())
            {
                combineReducers.RegisterReducers(module.Id);
            }

            var initialState = new ReduxState(new AppWindow(1, new NotificationPropertiesState(null)),
                (ToolboxState) InitialState("GetToolboxInitialState"), (WorkspaceState) InitialState("GetWorkspaceInitialState"),
                (DialogState) InitialState("GetDialogInitialState"));
            container.RegisterInstance(typeof(IStore<ReduxState>), new Store<ReduxState>(combineReducers.Execute, initialState));
            core.Initialize();
            return container;
        }

        public static IStore<ReduxState> Store(this UnityContainer container) => container.Resolve<IStore<ReduxState>>();

        public static ReduxState State(this UnityContainer container) => container.Store().GetState();
    }
}
