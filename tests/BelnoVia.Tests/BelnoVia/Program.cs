using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BelnoVia.General;
using BelnoVia.Redux.State;
using BelnoVia.Services;
using CylaTo.Module;
using EvmeVo.Services;
using GeneralModuleCore.Services;
using GenICamGardasoftSetup.Module;
using ICC_4c_Pwm.Module;
using Redux;
using Unity;

namespace BelnoVia.Tests.BelnoVia
{
    /// <summary>
    /// Starts the program as ApplicationLoader.Load does, by default in development mode: the
    /// core with the platform registrar and the modules, the Redux store, the portfolio; not the
    /// platform services, which poll the ports and look for updates on the web. MEF reads every
    /// type of a module, and a module's views don't load under Mono, so the modules are registered
    /// as the core loader registers the ones MEF finds.
    /// </summary>
    public static class Program
    {
        private static readonly IModuleRegistrar[] Modules = {new Icc4CPwmRegistrar(), new GenICamGardasoftSetupRegistrar()};

        private static MethodInfo Step<T>(string name) => typeof(T).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);

        public static UnityContainer Start(bool isDevelopment = true)
        {
            Directory.CreateDirectory("Modules");
            var core = new ApplicationCoreLoader();
            core.Load(new PlatformRegistrar(), isDevelopment);
            var modules = new List<IModuleRegistrar>(Modules);
            Step<ApplicationCoreLoader>("RegisterModulesUnity").Invoke(core, new object[] {modules, isDevelopment});
            Step<ApplicationCoreLoader>("RegisterSingletonAcrossModules").MakeGenericMethod(typeof(IPollingPauseManager))
                .Invoke(core, new object[] {modules, new PollingPauseManager()});
            Step<ApplicationLoader>("RegisterRedux").Invoke(new ApplicationLoader(), null);
            core.Initialize();
            return ApplicationCoreLoader.IoCContainer;
        }

        public static IStore<ReduxState> Store(this UnityContainer container) => container.Resolve<IStore<ReduxState>>();

        public static ReduxState State(this UnityContainer container) => container.Store().GetState();
    }
}
