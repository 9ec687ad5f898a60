using System.Collections;
using System.Linq;
using EvmeVo.Dtos;
using EvmeVo.Services;
using OptoProductModuleApi.Dtos;
using CylaTo.Module;

namespace BelnoVia.Services
{
    /// <summary>
    /// This Manager is meant for accessing values from Context Resolver from life cycles that hasn't access to Context Resolver.
    /// </summary>
    public class ContextResolverManager : IContextResolverManager
    {
        public IEnumerable GetModuleElectronicsTypes(IPlatformContextResolver contextResolver)
        {
            // Returns the Id of each registered module context; evaluated lazily when enumerated.
            return contextResolver.ResolveAll<ModuleContextDto>().Select(module => module.Id);
        }
    }
}
