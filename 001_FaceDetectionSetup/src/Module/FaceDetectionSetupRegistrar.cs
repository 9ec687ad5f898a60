/*
 * Registers the face-detection setup module with the Unity container once the module is found
 * through its MEF export. RegisterModule first enables interception and registers the interceptor
 * controller. It then lets the general UI registrar add its types and auto-registers module types
 * from this assembly and its unsigned references. Finally it registers four service managers as
 * singletons.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using FaceDetectionSetup.Device;
using FaceDetectionSetup.Holders;
using GeneralModuleUi.Device;
using GeneralModuleUi.Holders;
using Unity;
using Unity.AutoRegistration;
using Unity.Interception.ContainerIntegration;
using Unity.Interception.Interceptors.InstanceInterceptors.InterfaceInterception;
using Unity.Injection;
using OptoProductModuleApi.Dtos;
using CylaTo.Module;
using GeneralModuleCore.Services;
using GeneralAutofocusSetup.Services;
using GeneralModuleUi.Redux;
using GeneralModuleUi.Services;
using GeneralModuleUi.Module;
using Unity.Lifetime;

namespace FaceDetectionSetup.Module
{
    [Export(typeof(IModuleRegistrar))]
    [ExportMetadata("Id", "FaceDetectionSetup")]
    [ExportMetadata("Version", 1)]
    public class FaceDetectionSetupRegistrar : AbstracModuleRegistrar
    {
        public override string Id => "FaceDetectionSetup";
        protected override Assembly AssemblyRegistrar => Assembly.GetExecutingAssembly();

        protected override void RegisterModule(UnityContainer container, bool isDevelopment)
        {
            // The Interception extension has to be in the container before registering types that
            // carry InterceptionBehavior and Interceptor injection members.
            container.AddNewExtension<Interception>();
            var interceptors = new List<InjectionMember>
            {
                new InterceptionBehavior<GeneralModuleUi.Device.InterceptionBehavior>(),
                new Interceptor<InterfaceInterceptor>()
            };

            // PerResolveLifetimeManager gives each Resolve call its own controller, so every setup
            // resolved by FaceDetectionSetupResolver gets a separate instance built from its own
            // parameter overrides.
            container.RegisterType<IFaceDetectionSetupInterceptorController, FaceDetectionSetupInterceptorController>( new PerResolveLifetimeManager(), interceptors.ToArray());
            new GeneralUiRegistrar().Register(container, isDevelopment);
            
            RegisterModuleErrorsAndProperties(container);

            RegisterServiceAsSingleton<IConvertManager, ConvertManager>(container);
            RegisterServiceAsSingleton<IAutofocusBasicCamServiceManager, AutofocusBasicCamServiceManager>(container);
            RegisterServiceAsSingleton<IAutofocusServiceManager, AutofocusServiceManager>(container);
            RegisterServiceAsSingleton<IFileHandlerManager, FileHandlerManager>(container);
            
        }
        

        private void RegisterModuleErrorsAndProperties( UnityContainer container )
        {
            var referencedAssemblies = GetReferencedAssemblies();
            // The Exclude predicate filters candidate types using the referenced assembly names.
            // The first four interfaces are registered as named singletons, so several
            // implementations of one interface can coexist; IModuleImage implementations are
            // registered as singletons without a name.
            container.ConfigureAutoRegistration()
                .Exclude(type => IsClassFromCurrentOrReferencedAssemblyExclude(type, referencedAssemblies))
                .Include(If.Implements<IUiDeviceSystem>, Then.Register().UsingSingletonMode().WithTypeName())
                .Include(If.Implements<IDeviceError>, Then.Register().UsingSingletonMode().WithTypeName())
                .Include(If.Implements<IPropertyWithKey>, Then.Register().UsingSingletonMode().WithTypeName())
                .Include(If.Implements<IWidgetReducer>, Then.Register().UsingSingletonMode().WithTypeName())
                .Include(If.Implements<IModuleImage>, Then.Register().UsingSingletonMode())
                .ApplyAutoRegistration();
        }
        
        protected string[] GetReferencedAssemblies()
        {
            // Keeps only referenced assemblies with an empty public key token, that is unsigned
            // ones, and returns their full names.
            return Assembly.GetExecutingAssembly().GetReferencedAssemblies().Where(assembly => assembly.GetPublicKeyToken().Length == 0).Select(assemblyWithName => assemblyWithName.FullName).ToArray();
        }
    }
}
