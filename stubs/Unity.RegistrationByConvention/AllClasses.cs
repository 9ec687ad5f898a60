// Stand-in for Unity.RegistrationByConvention (not served by any registry): the members the
// project calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Unity.RegistrationByConvention
{
    public static class AllClasses
    {
        /// <summary>
        /// Every class of the assemblies loaded into the AppDomain whose type, bases and methods can
        /// be loaded; a type that fails to load (a WPF type under Mono) is skipped.
        /// </summary>
        public static IEnumerable<Type> FromLoadedAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic)
                .SelectMany(LoadableTypes)
                .Where(IsLoadableClass)
                .ToList();
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(type => type != null);
            }
            catch (Exception)
            {
                return Enumerable.Empty<Type>();
            }
        }

        private static bool IsLoadableClass(Type type)
        {
            try
            {
                if (!type.IsClass)
                    return false;
                type.GetInterfaces();
                type.GetMethods();
                for (var baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
                {
                    baseType.GetInterfaces();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
