using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BelnoVia.General;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Redux.State;
using BelnoVia.Services;
using CylaTo.Module;
using EvmeVo.Dtos;
using EvmeVo.Services;
using FaceDetectionSetup.Module;
using GeneralModuleCore.Services;
using GenICamGardasoftSetup.Module;
using ICC_4c_Pwm.Module;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using Redux;
using Unity;

namespace BelnoVia.Tests.BelnoVia
{
    /// <summary>
    /// Starts the program as ApplicationLoader.Load does, by default in development mode: the
    /// core with the platform registrar and the modules, the Redux store, the portfolio; not the
    /// platform services, which poll the ports and look for updates on the web. MEF reads every
    /// type of a module, and a module's views don't load under Mono, so the modules that the build
    /// puts in Modules/ are registered as the core loader registers the ones MEF finds there.
    /// </summary>
    public static class Program
    {
        private static readonly IModuleRegistrar[] Modules =
        {
            new Icc4CPwmRegistrar(), new GenICamGardasoftSetupRegistrar(), new FaceDetectionSetupRegistrar(),
            new GenICamModule.GenICamModuleRegistrar(), new GardasoftDriverModule.GardasoftDriverModuleRegistrar(),
            new ElE4Module.ElE4ModuleRegistrar(), new MrE2Module.MrE2ModuleRegistrar(), new BasicCameraModule.BasicCameraModuleRegistrar()
        };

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

        /// <summary>
        /// The add-electronics dialog's searches, then ElectronicsViewExecutor.ConnectSetup with the
        /// first setup found that is chosen.
        /// </summary>
        public static async Task<SetupDetailDto> ConnectSetup(this UnityContainer program, Func<SetupDetailDto, bool> choice)
        {
            var dialog = program.Resolve<IAddElectronicsDialogViewExecutor>();
            await dialog.SearchComPorts();
            await dialog.SearchEthernetDevices();
            await dialog.SearchSetups();
            var setup = dialog.Model.Setups.First(choice);
            await (Task) Step<ElectronicsViewExecutor>("ConnectSetup").Invoke(program.Resolve<IElectronicsViewExecutor>(), new object[] {setup});
            return setup;
        }

        /// <summary>The controller that the module of the electronic's type made for it.</summary>
        public static T Controller<T>(this UnityContainer program, ElectronicItemState electronic) =>
            (T) program.Resolve<IPlatformContextResolver>().Resolve<IDeviceControllerResolver>(electronic.Properties.Type).Get(electronic.Id);
    }
}
