/*
 * Base class for module registrars that fill a Unity container by convention from the assembly a
 * subclass returns in AssemblyRegistrar. Register runs the convention pass first (suffix-named
 * singletons, then view models and view executors), then the subclass's RegisterModule, then
 * registers the development holder as a singleton and sets its IsDevelopment flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity;
using Unity.AutoRegistration;
using Unity.Injection;
using OptoProductModuleApi.Holders;
using Unity.Lifetime;
using Unity.RegistrationByConvention;
using Unity.Resolution;

namespace CylaTo.Module
{
    public abstract class AbstracModuleRegistrar : IModuleRegistrar
    {

        protected IDevelopmentHolder DevelopmentHolder;

        public abstract string Id { get; }

        protected abstract Assembly AssemblyRegistrar { get;  }

        protected abstract void RegisterModule(UnityContainer container, bool isDevelopment);

        protected void RegisterSingletons(UnityContainer container)
        {
            // A class is auto-registered only if its name ends with one of these; e.g.
            // OrderService passes, OrderHelper is skipped.
            IList<string> acceptedSuffixes = new List<string>
            {
                "Manager",
                "Service", 
                "Reducers",
                "Selector",
                "Resolver",
                "Retriever",
                "Holder"
            };
            // Excludes abstract types, interfaces, types outside AssemblyRegistrar and names
            // without an accepted suffix. Survivors implementing an interface named after them
            // (OrderService with IOrderService) are registered under all their interfaces as
            // singletons; those with a single interface are registered under it.
            container.ConfigureAutoRegistration()
                .Exclude(type => IsClassFromCurrentAssemblyExclude(type) 
                                 || acceptedSuffixes.All(suffix => !type.Name.EndsWith(suffix)))
                .Include(
                    If.ImplementsITypeName,
                    Then.Register().AsAllInterfacesOfType().UsingSingletonMode())
                .Include(
                    If.ImplementsSingleInterface,
                    Then.Register().AsFirstInterfaceOfType().UsingSingletonMode())
                .ApplyAutoRegistration();

            // View models and executors are registered with a per-resolve lifetime rather than as
            // singletons.
            RegisterViewModels(container);
            RegisterViewExecutors(container);
        }

        protected bool IsClassFromCurrentAssemblyExclude(Type type)
        {
            return type.IsAbstract || type.IsInterface || !type.Assembly.Equals(AssemblyRegistrar);
        }

        protected bool IsClassFromCurrentOrReferencedAssemblyExclude(Type type, string[] referencedAssembliesNames)
        {
            // && binds tighter than ||, so a type is excluded if abstract, an interface, or from
            // neither a listed assembly (matched by full name) nor AssemblyRegistrar.
            return type.IsAbstract || type.IsInterface || !referencedAssembliesNames.Any(assemblyName => assemblyName.Equals(type.Assembly.FullName)) 
                && !type.Assembly.Equals(AssemblyRegistrar);
        }

        protected virtual void SetDevelopmentMode(bool isDevelopment, UnityContainer container)
        {
            // Resolves the singleton registered just before in Register, so later resolves of
            // IDevelopmentHolder see the flag set here.
            DevelopmentHolder = container.Resolve<IDevelopmentHolder>();
            DevelopmentHolder.IsDevelopment = isDevelopment;
        }

        public void Register(UnityContainer container, bool isDevelopment)
        {

            RegisterSingletons(container);

            // Runs after the convention pass, so a module's explicit registration of the same type
            // and name replaces the conventional one.
            RegisterModule(container, isDevelopment);

            // Must precede SetDevelopmentMode, which resolves this registration.
            container.RegisterType<IDevelopmentHolder, DevelopmentHolder>(new ContainerControlledLifetimeManager());

            SetDevelopmentMode(isDevelopment, container);
        }

        protected void RegisterViewExecutors(UnityContainer container)
        {
            container.RegisterTypes(GetClassesFromCurrentAssemblyWithSuffix("ViewExecutor"),
                WithMappings.FromMatchingInterface,
                WithName.Default,
                WithLifetime.PerResolve,
                CallPostConstructor
            );
        }

        /// <summary>
        /// View models and view executors start (subscribe to the store, build their model) in
        /// PostConstructor, which runs once their dependencies are injected.
        /// </summary>
        private static IEnumerable<InjectionMember> CallPostConstructor(Type type)
        {
            // GetMethod with EmptyTypes matches only a public parameterless PostConstructor;
            // classes without one get no injection member.
            return type.GetMethod("PostConstructor", Type.EmptyTypes) == null
                ? new InjectionMember[0]
                : new InjectionMember[] {new InjectionMethod("PostConstructor")};
        }

        private IEnumerable<Type> GetClassesFromCurrentAssemblyWithSuffix(string suffix)
        {
            // Scans all loaded assemblies, keeps concrete AssemblyRegistrar classes with the
            // suffix, then applies the overridable filter.
            return FilterClassesFromCurrentAssembly(AllClasses.FromLoadedAssemblies()
                .Where(type => IsClassFromTheAssemblyInclude(type) && type.Name.EndsWith(suffix)));
        }

        /// <summary>
        /// Subclasses can override this to narrow the scan; by default nothing is removed.
        /// </summary>
        protected virtual IEnumerable<Type> FilterClassesFromCurrentAssembly(IEnumerable<Type> classes)
        {
            return classes;
        }

        protected void RegisterViewModels(UnityContainer container)
        {
            // Each view model is mapped only to its own concrete type, so it is resolved by class.
            container.RegisterTypes(GetClassesFromCurrentAssemblyWithSuffix("ViewModel"),
                type => new[] {type}
                ,
                WithName.Default,
                WithLifetime.PerResolve,
                CallPostConstructor
            );
        }

        private bool IsClassFromTheAssemblyInclude(Type type)
        {
            return !type.IsAbstract && !type.IsInterface && type.Assembly.Equals(AssemblyRegistrar);
        }

        public void RegisterServiceAsSingleton<TInterface, TImplementation>(IUnityContainer container) where TImplementation : TInterface
        {
            container.RegisterType<TInterface, TImplementation>(new ContainerControlledLifetimeManager());
        }
    }
}
