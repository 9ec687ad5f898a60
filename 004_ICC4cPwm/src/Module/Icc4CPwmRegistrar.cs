/*
 * Fills a Unity container with the ICC-4C module's types and is exported through MEF under that
 * id. RegisterModule sets up interception before the intercepted controller is registered, then
 * adds the shared UI registrations and the auto-registered errors, properties, reducers, images
 * and safe-remove handlers. After that come the singleton services and the named lens and XPR
 * EEPROM decoders. SetDevelopmentMode copies the development flag into the SDK's static constants.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Unity;
using System.Reflection;
using GeneralModuleUi.Device;
using GeneralModuleUi.Holders;
using GeneralModuleUi.Redux;
using Unity.AutoRegistration;
using Unity.Interception.ContainerIntegration;
using Unity.Interception.Interceptors.InstanceInterceptors.InterfaceInterception;
using Unity.Lifetime;
using Unity.Injection;
using EepromDecodersModule.EepromDecoders;
using GeneralModuleUi.Module;
using GeneralModuleUi.Services;
using GeneralXprActuatorsModule.Services;
using GeneralXprActuatorsModule.Services.EepromDecoders;
using ICC_4c_Pwm.Device;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Services;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Utils;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using CylaTo.Module;

namespace ICC_4c_Pwm.Module
{
    [Export(typeof(IModuleRegistrar))]
    [ExportMetadata("Id", "ICC-4C")]
    [ExportMetadata("Version", 1)]
    public class Icc4CPwmRegistrar : AbstracModuleRegistrar
    {
        public override string Id => "ICC-4C";

        protected override Assembly AssemblyRegistrar => Assembly.GetExecutingAssembly();

        protected override void RegisterModule(UnityContainer container, bool isDevelopment)
        {
            // The Interception extension must be present before registrations that carry
            // InterceptionBehavior and Interceptor members, because only with it do those members
            // wrap the resolved object.
            container.AddNewExtension<Interception>();
            var injectionMembers = new List<InjectionMember>
            {
                new InterceptionBehavior<InterceptionBehavior>(),
                new Interceptor<InterfaceInterceptor>()
            };
            // With PerResolveLifetimeManager, each top-level Resolve call builds a new controller,
            // so each device the resolver creates gets its own interface-intercepted instance.
            container.RegisterType<IIcc4CPwmInterceptorController, Icc4CPwmInterceptorController>(new PerResolveLifetimeManager(), injectionMembers.ToArray());
            
            new GeneralUiRegistrar().Register(container, isDevelopment);
            
            RegisterModuleErrorsAndProperties(container);
            RegisterServiceAsSingleton<ISignalGeneratorService, SignalGeneratorService>(container);
            RegisterServiceAsSingleton<IImportExportManager, ImportExportManager>(container);
            RegisterServiceAsSingleton<IEepromStructureManager, XprDriverEepromStructureManager>(container);
            RegisterServiceAsSingleton<IFileHandlerManager, FileHandlerManager>(container);
            RegisterLensEepromDecoders(container);
            RegisterXprEepromDecoders(container);
        }

        private void RegisterXprEepromDecoders(UnityContainer container)
        {
            // Named registrations let several decoders share one interface; Unity's ResolveAll
            // returns every named one, and a single decoder can be resolved by passing its name.
            container.RegisterType<IXprEepromStructureDecoder, XprEepromStructureDecoderV14S0>("XprEepromStructureDecoderV14S0", new PerResolveLifetimeManager());
            container.RegisterType<IXprEepromStructureDecoder, XprEepromStructureDecoderV14S1>("XprEepromStructureDecoderV14S1", new PerResolveLifetimeManager());
            container.RegisterType<IXprEepromStructureDecoder, XprEepromStructureDecodersV14>("XprEepromStructureDecodersV14", new PerResolveLifetimeManager());
        }

        private void RegisterLensEepromDecoders(UnityContainer container)
        {
            container.RegisterType<ILensEepromStructureDecoder, LensEepromV2S1StructureDecoder>("LensEepromV2S1StructureDecoder", new PerResolveLifetimeManager());
            container.RegisterType<ILensEepromStructureDecoder, LensEepromV4S1StructureDecoder>("LensEepromV4S1StructureDecoder", new PerResolveLifetimeManager());
            container.RegisterType<ILensEepromStructureDecoder, LensEepromV6S1StructureDecoder>("LensEepromV6S1StructureDecoder", new PerResolveLifetimeManager());
            container.RegisterType<ILensEepromStructureDecoder, LensEepromV6S2StructureDecoder>("LensEepromV6S2StructureDecoder", new PerResolveLifetimeManager());
            container.RegisterType<ILensEepromStructureDecoder, LensEepromV6S3StructureDecoder>("LensEepromV6S3StructureDecoder", new PerResolveLifetimeManager());
            container.RegisterType<ILensEepromStructureDecoder, LensEepromV16S0StructureDecoder>("LensEepromV16S0StructureDecoder", new PerResolveLifetimeManager());
        }

        private void RegisterModuleErrorsAndProperties(UnityContainer container)
        {
            string[] referencedAssemblies = GetReferencedAssemblies();

            // The Exclude predicate removes every type for which it returns true. Each Include
            // picks types that implement the given interface and registers them as singletons.
            // WithTypeName registers each under its type name, so several implementations of one
            // interface can coexist. IModuleImage and IProductSafeRemove are registered without a
            // name, so a later match replaces an earlier one for the same interface.
            container.ConfigureAutoRegistration()
                .Exclude(
                    type => IsClassFromCurrentOrReferencedAssemblyExclude(type, referencedAssemblies))
                .Include(If.Implements<IUiDeviceSystem>, Then.Register().UsingSingletonMode()
                    .WithTypeName())
                .Include(If.Implements<IDeviceError>, Then.Register().UsingSingletonMode().WithTypeName())
                .Include(If.Implements<IPropertyWithKey>, Then.Register().UsingSingletonMode().WithTypeName())
                .Include(If.Implements<IWidgetReducer>, Then.Register().UsingSingletonMode().WithTypeName())
                .Include(If.Implements<IModuleImage>, Then.Register().UsingSingletonMode())
                .Include(If.Implements<IProductSafeRemove>, Then.Register().UsingSingletonMode())
                .ApplyAutoRegistration();
        }

        private string[] GetReferencedAssemblies()
        {
            // An empty public key token marks an assembly that is not strong-named, so signed
            // references such as framework assemblies are dropped. The result is the full display
            // names of the unsigned references, which the exclusion predicate receives.
            return Assembly.GetExecutingAssembly().GetReferencedAssemblies()
                .Where(assembly => assembly.GetPublicKeyToken().Length == 0)
                .Select(assemblyWithName => assemblyWithName.FullName)
                .ToArray();
        }

        protected override void SetDevelopmentMode(bool isDevelopment, UnityContainer container)
        {
            base.SetDevelopmentMode(isDevelopment, container);
            // The flag is read from DevelopmentHolder after the base call, so the SDK constant
            // takes whatever value the base method leaves there.
            Icc4CPwmModuleSdkConstants.IsDevelopment = DevelopmentHolder.IsDevelopment;
        }
    }
}
