/*
 * Extension shortcuts for Unity registration: convention scans by assignability, and singleton
 * registrations, unnamed or named by full type name.
 */
using System;
using System.Linq;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Unity.RegistrationByConvention;

namespace CylaTo.Module
{
    public static class ModuleRegistrarExtensions
    {
        public static void RegisterAll<T>(this UnityContainer container, Func<Type, LifetimeManager> lifetime)
        {
            // Names each registration by type name, so several implementations of T coexist as
            // named mappings.
            RegisterAll<T>(container, WithName.TypeName, lifetime);

        }

        public static void RegisterAsSingleton<TInterface, TImplementation>(this UnityContainer container) where TImplementation : TInterface
        {
            container.RegisterType<TInterface, TImplementation>(new ContainerControlledLifetimeManager());
        }

        public static void RegisterAll<T>(this UnityContainer container, Func<Type, string> naming,
            Func<Type, LifetimeManager> lifetime)
        {
            // Any loaded class assignable to T, including T itself if it is a concrete class, is
            // mapped to T.
            container.RegisterTypes(AllClasses.FromLoadedAssemblies().Where(type => typeof(T).IsAssignableFrom(type)),
                type => new[] { typeof(T) }, naming, lifetime);
        }

        public static void RegisterModel<TModelInteface, TModelImplementation>(this UnityContainer container)
            where TModelImplementation : TModelInteface
        {
            // A singleton whose PostConstructor the container calls after construction and
            // injection.
            container.RegisterType<TModelInteface, TModelImplementation>(new ContainerControlledLifetimeManager(),
                new InjectionMethod("PostConstructor"));
        }

        public static void RegisterAsOneOfSingleton<TModelInteface, TModelImplementation>(
            this UnityContainer container)
            where TModelImplementation : TModelInteface
        {
            // Named by full type name, so each implementation keeps its own singleton under the
            // same interface; an unnamed Resolve does not find these.
            container.RegisterType<TModelInteface, TModelImplementation>(typeof(TModelImplementation).FullName,
                new ContainerControlledLifetimeManager());
        }
    }
}
