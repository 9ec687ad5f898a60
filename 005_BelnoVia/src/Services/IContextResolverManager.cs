/*
 * Contract for getting the electronics types a module supports from a platform context resolver,
 * returned as an untyped IEnumerable.
 */
using System.Collections;
using EvmeVo.Services;

namespace BelnoVia.Services
{
    public interface IContextResolverManager
    {
        IEnumerable GetModuleElectronicsTypes(IPlatformContextResolver contextResolver);
    }
}
