/*
 * Extends IContextResolver with generic lookups keyed by ElectronicType: one instance, one chosen
 * by a string id, or every match.
 */
using OptoProductModuleApi.Dtos;
using CylaTo.Module;
using System.Collections.Generic;

namespace EvmeVo.Services
{
    public interface IPlatformContextResolver : IContextResolver
    {
        T Resolve<T>(ElectronicType electronicType);

        T Resolve<T>(ElectronicType electronicType, string id);

        IList<T> ResolveAll<T>(ElectronicType deviceId);
    }
}
