// Stand-in for Unity.RegistrationByConvention (not served by any registry): the members the
// project calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Injection;
using Unity.Lifetime;

namespace Unity.RegistrationByConvention
{
    public static class WithMappings
    {
        /// <summary>The interfaces of the type named "I" + the type's name.</summary>
        public static IEnumerable<Type> FromMatchingInterface(Type type)
        {
            return type.GetInterfaces().Where(i => i.Name == "I" + type.Name);
        }
    }

    public static class WithName
    {
        public static string Default(Type type)
        {
            return null;
        }

        public static string TypeName(Type type)
        {
            return type.Name;
        }
    }

    public static class WithLifetime
    {
        public static LifetimeManager PerResolve(Type type)
        {
            return new PerResolveLifetimeManager();
        }
    }

    public static class UnityContainerRegistrationByConventionExtensions
    {
        /// <summary>
        /// Registers each type under each type it maps from (itself when it maps from none), with
        /// a new lifetime manager and the injection members of its own per registration.
        /// </summary>
        public static IUnityContainer RegisterTypes(this IUnityContainer container, IEnumerable<Type> types,
            Func<Type, IEnumerable<Type>> getFromTypes, Func<Type, string> getName,
            Func<Type, LifetimeManager> getLifetimeManager,
            Func<Type, IEnumerable<InjectionMember>> getInjectionMembers = null)
        {
            foreach (var type in types)
            {
                var fromTypes = getFromTypes(type).ToList();
                if (fromTypes.Count == 0)
                    fromTypes.Add(type);
                foreach (var fromType in fromTypes)
                {
                    var members = getInjectionMembers?.Invoke(type).ToArray() ?? new InjectionMember[0];
                    container.RegisterType(fromType, type, getName(type),
                        (ITypeLifetimeManager) getLifetimeManager(type), members);
                }
            }
            return container;
        }
    }
}
