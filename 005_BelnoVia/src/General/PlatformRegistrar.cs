/*
 * Registers this assembly's types in a Unity container for the platform module whose Id is
 * "OptoProduct". First, convention-based auto-registration assigns a lifetime by implemented
 * interface. Then the Interception extension is added. After that, four helpers register
 * device-related implementations explicitly under their class names, with per-resolve lifetime and
 * interface interception. The helpers depend on the extension being present, so their calls come
 * after AddNewExtension.
 */
using System.Collections.Generic;
using System.Reflection;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.State;
using BelnoVia.Services;
using BelnoVia.Systems.UiDeviceSystems;
using EvmeVo.Device.ElE4;
using EvmeVo.Device.Gardasoft;
using EvmeVo.Device.Kummenberg;
using EvmeVo.Services;
using OptoProductModuleApi.Device;
using CylaTo.Module;
using Unity;
using Unity.AutoRegistration;
using Unity.Interception;
using Unity.Interception.ContainerIntegration;
using Unity.Interception.Interceptors.InstanceInterceptors.InterfaceInterception;
using Unity.Lifetime;
using Unity.Injection;
using Unity.Registration;

namespace BelnoVia.General
{
    public class PlatformRegistrar : AbstracModuleRegistrar
    {
        /// <summary>
        /// Evaluates to the assembly containing this class at runtime.
        /// </summary>
        protected override Assembly AssemblyRegistrar =>
            System.Reflection.Assembly.GetExecutingAssembly();

        protected override void RegisterModule(UnityContainer container, bool isDevelopment)
        {
            // Types implementing ISpecificDeviceController and abstract types are excluded before
            // the include rules apply. Reducers are registered by type name with per-call mode, so
            // each resolve gives a fresh instance. Combined reducers and device controllers are
            // singletons. UI platform systems are singletons registered under their type names, so
            // several implementations of IUiPlatformSystem can coexist as separate named
            // registrations.
            container.ConfigureAutoRegistration()
                .Exclude(type => type.Is<ISpecificDeviceController>() || type.IsAbstract)
                .Include(If.Implements<IReducer<ReduxState>>,
                    Then.Register()
                        .WithTypeName()
                        .UsingPerCallMode())
                .Include(If.Implements<ICombineReducers<ReduxState>>,
                    Then.Register()
                        .UsingSingletonMode()
                )
                .Include(If.Implements<IDeviceController>,
                    Then.Register()
                        .UsingSingletonMode()
                )
                .Include(If.Implements<IUiPlatformSystem>,
                    Then.Register()
                        .UsingSingletonMode()
                        .WithTypeName()
                )
                .ApplyAutoRegistration();

            // Added before the explicit registrations below, whose InterceptionBehavior and
            // Interceptor injection members rely on this extension.
            container.AddNewExtension<Interception>();
            
            RegisterInitializationControllers(container);
            RegisterIEthernetSearchers(container);
            RegisterISetupSearchers(container);
            RegisterUpdateUtilityManagers(container);
            
        }

        /// <summary>
        /// Each update utility is keyed by its class name, so a caller selects the implementation
        /// by that string. PerResolveLifetimeManager shares one instance within a single resolve
        /// and creates a new one on the next Resolve. InterfaceInterceptor hands out a proxy
        /// implementing IUpdateUtility whose calls pass through
        /// GeneralModuleUi.Device.InterceptionBehavior.
        /// </summary>
        private void RegisterUpdateUtilityManagers(UnityContainer container)
        {
            // ToArray runs once per registration, so each registration receives its own array
            // referencing the same two injection member objects.
            var injectionMembers = new List<InjectionMember>
            {
                new InterceptionBehavior<GeneralModuleUi.Device.InterceptionBehavior>(),
                new Interceptor<InterfaceInterceptor>(),
            };

            container.RegisterType<IUpdateUtility, UpdateUtilityKummenbergDfuModeWithHexFileClassJ>(
                "UpdateUtilityKummenbergDfuModeWithHexFileClassJ", new PerResolveLifetimeManager(),
                injectionMembers.ToArray());
            
            container.RegisterType<IUpdateUtility, UpdateUtilityKummenbergDfuModeWithHexFileClassH>(
                "UpdateUtilityKummenbergDfuModeWithHexFileClassH", new PerResolveLifetimeManager(),
                injectionMembers.ToArray());
            
            container.RegisterType<IUpdateUtility, UpdateUtilityKummenbergDfuModeWithHexFileClassHThroughCom>(
                "UpdateUtilityKummenbergDfuModeWithHexFileClassHThroughCom", new PerResolveLifetimeManager(),
                injectionMembers.ToArray());
        }

        /// <summary>
        /// Uses the same pattern as the update utilities: the three
        /// IInterceptorInitializationController implementations are registered under distinct names
        /// with per-resolve lifetime and interface interception.
        /// </summary>
        private void RegisterInitializationControllers(UnityContainer container)
        {
            var injectionMembers = new List<InjectionMember>
            {
                new InterceptionBehavior<GeneralModuleUi.Device.InterceptionBehavior>(),
                new Interceptor<InterfaceInterceptor>(),
            };

            container.RegisterType<IInterceptorInitializationController, InterceptorInitializationKummenbergController>(
                "InterceptorInitializationKummenbergController",
                new PerResolveLifetimeManager(),
                injectionMembers.ToArray());


            container.RegisterType<IInterceptorInitializationController, InterceptorInitializationGardasoftController>(
                "InterceptorInitializationGardasoftController",
                new PerResolveLifetimeManager(),
                injectionMembers.ToArray());

            container.RegisterType<IInterceptorInitializationController, InterceptorInitializationElE4Controller>(
                "InterceptorInitializationElE4Controller",
                new PerResolveLifetimeManager(),
                injectionMembers.ToArray());
        }

        /// <summary>
        /// The three Ethernet searchers share one interface but have distinct names, so none
        /// overwrites another, and resolving all named registrations yields each of them.
        /// </summary>
        private void RegisterIEthernetSearchers(UnityContainer container)
        {
            var injectionMembers = new List<InjectionMember>
            {
                new InterceptionBehavior<GeneralModuleUi.Device.InterceptionBehavior>(),
                new Interceptor<InterfaceInterceptor>(),
            };

            container.RegisterType<IEthernetDeviceSearcher, GardasoftEthernetDeviceSearcher>(
                "GardasoftEthernetDeviceSearcher", new PerResolveLifetimeManager(),
                injectionMembers.ToArray());
            
            container.RegisterType<IEthernetDeviceSearcher, GenICamEthernetDeviceSearcher>(
                "GenICamEthernetDeviceSearcher", new PerResolveLifetimeManager(),
                injectionMembers.ToArray());
            
            container.RegisterType<IEthernetDeviceSearcher, Icc4CEthernetDeviceSearcher>(
                "Icc4CEthernetDeviceSearcher", new PerResolveLifetimeManager(),
                injectionMembers.ToArray());
        }
        /// <summary>
        /// Registers three ISetupSearcher implementations, each named after its class and wrapped
        /// by the same interception behavior.
        /// </summary>
        private void RegisterISetupSearchers(UnityContainer container)
        {
            var injectionMembers = new List<InjectionMember>
            {
                new InterceptionBehavior<GeneralModuleUi.Device.InterceptionBehavior>(),
                new Interceptor<InterfaceInterceptor>(),
            };

            container.RegisterType<ISetupSearcher, GenICamGardasoftSetupSearcher>(
                "GenICamGardasoftSetupSearcher", new PerResolveLifetimeManager(),
                injectionMembers.ToArray());
            
            container.RegisterType<ISetupSearcher, FoVSetupSearcher>(
                "FoVSetupSearcher", new PerResolveLifetimeManager(),
                injectionMembers.ToArray());
            
            container.RegisterType<ISetupSearcher, FaceDetectionDemoSearcher>(
                "FaceDetectionDemoSearcher", new PerResolveLifetimeManager(),
                injectionMembers.ToArray());
        }
        
        /// <summary>
        /// Module identifier reported to the registrar base class.
        /// </summary>
        public override string Id => "OptoProduct";

    }
}
