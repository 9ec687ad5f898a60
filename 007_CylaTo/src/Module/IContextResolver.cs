/*
 * Declares resolving an instance by type, with overrides or a string id, or all instances of a
 * type.
 */
using System.Collections.Generic;
using Unity.Resolution;

namespace CylaTo.Module
{
    public interface IContextResolver
    {
        T Resolve<T>(params ResolverOverride[] parameters);

        T Resolve<T>();

        IList<T> ResolveAll<T>() ;
        T Resolve<T>(string id);
    }
}
