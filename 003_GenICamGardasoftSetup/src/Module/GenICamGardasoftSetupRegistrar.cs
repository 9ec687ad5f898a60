/*
 * Registers the module's types into a Unity container when the host loads the module.
 * RegisterModule sets up interface interception for the controller wrapper and pulls in the shared
 * UI registrations. It then auto-registers device systems, errors, properties, reducers and images
 * from the project's own assemblies, and adds the autofocus and file-handling services as
 * singletons. The interception extension is added first because the interceptor registration that
 * follows depends on it.
 */
using GeneralAutofocusSetup.Device;
using GeneralModuleUi.Device;
using GeneralModuleUi.Mvvm.Module.View;
using GeneralModuleUi.Mvvm.Platform;
using GeneralModuleUi.Redux;
using GeneralModuleUi.Services;
using GeneralModuleUi.Module;
using OptoProductModuleApi.Dtos;
using CylaTo.Module;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using GeneralModuleCore.Device;
using GeneralAutofocusSetup.Services;
using Unity;
using Unity.AutoRegistration;
using Unity.Interception.ContainerIntegration;
using Unity.Interception.Interceptors.InstanceInterceptors.InterfaceInterception;
using Unity.Interception.Interceptors.InstanceInterceptors.TransparentProxyInterception;
using Unity.Lifetime;
using Unity.Injection;

namespace GenICamGardasoftSetup.Module {
    /// <summary>
    /// Exported to the host's composition container as a module registrar, with an id and a version
    /// as metadata; the Id property returns the same id string.
    /// </summary>
    [Export(typeof(IModuleRegistrar))]
    [ExportMetadata("Id", "GenICamGardasoftSetup")]
    [ExportMetadata("Version", 1)]
    public class GenICamGardasoftSetupRegistrar : AbstracModuleRegistrar {
        public override string Id => "GenICamGardasoftSetup";
        protected override Assembly AssemblyRegistrar => Assembly.GetExecutingAssembly();

        protected override void RegisterModule(UnityContainer container, bool isDevelopment) {
            container.AddNewExtension<Interception>();
            // Each resolve of the controller interface gets a proxy that routes interface calls
            // through the UI library's InterceptionBehavior. PerResolveLifetimeManager shares one
            // instance only within a single resolve graph.
            List<InjectionMember> interceptorDefinition = new List<InjectionMember> { new InterceptionBehavior<GeneralModuleUi.Device.InterceptionBehavior>(), new Interceptor<InterfaceInterceptor>() };

            container.RegisterType<IGenICamGardasoftInterceptorController, GenICamGardasoftInterceptorController>(
                new PerResolveLifetimeManager(), interceptorDefinition.ToArray());

            new GeneralModuleUi.Module.GeneralUiRegistrar().Register(container, isDevelopment);
            RegisterModuleErrorsAndProperties(container);
            RegisterServiceAsSingleton<IAutofocusServiceManager, AutofocusServiceManager>(container);
            RegisterServiceAsSingleton<IFileHandlerManager, FileHandlerManager>(container);
        }

        protected void RegisterModuleErrorsAndProperties(UnityContainer container) {
            var assemblies = GetReferencedAssemblies();

            // Scans types against the assembly names from GetReferencedAssemblies. Matches are
            // registered as singletons, and all but module images are registered under their type
            // name, so several implementations of one interface can coexist.
            container.ConfigureAutoRegistration()
                .Exclude(type => IsClassFromCurrentOrReferencedAssemblyExclude(type, assemblies))
                .Include(If.Implements<IUiDeviceSystem>, Then.Register().UsingSingletonMode().WithTypeName())
                .Include(If.Implements<IDeviceError>, Then.Register().UsingSingletonMode().WithTypeName())
                .Include(If.Implements<IPropertyWithKey>, Then.Register().UsingSingletonMode().WithTypeName())
                .Include(If.Implements<IWidgetReducer>, Then.Register().UsingSingletonMode().WithTypeName())
                .Include(If.Implements<IModuleImage>, Then.Register().UsingSingletonMode())
                .ApplyAutoRegistration();
        }

        protected string[] GetReferencedAssemblies() {
            // Keeps only references whose public key token is empty, that is unsigned assemblies
            // such as the project's own libraries, and returns their full names; signed framework
            // and package assemblies are dropped from the list.
            return Assembly.GetExecutingAssembly().GetReferencedAssemblies().Where(assembly => assembly.GetPublicKeyToken().Length == 0)
                .Select(assemblyWithName => assemblyWithName.FullName).ToArray();
        }
    }
}
