/*
 * Finds the UI device systems that apply to an electronics and product pair, and looks up single
 * systems by id. Systems are resolved from the platform context resolver. They are then filtered
 * by the system ids the configuration holder lists for the product and for the electronics type.
 */
using System.Collections.Generic;
using System.Linq;
using GeneralModuleUi.Device;
using EvmeVo.Holders;
using EvmeVo.Services;
using OptoProductModuleApi.Dtos;
using CylaTo.Module;
using Unity;

namespace BelnoVia.Services
{
    public class SystemsManager : ISystemsManager
    {
        private IPlatformContextResolver _contextResolver;
        private IPortfolioConfigurationHolder _configurationHolder;


        [Dependency]
        public IPortfolioConfigurationHolder DeviceConfigurationHolder
        {
            set { _configurationHolder = value; }
        }

        [Dependency]
        public IPlatformContextResolver ContextResolver
        {
            set { _contextResolver = value; }
        }

        public IList<IUiDeviceSystem> GetAvailableSystemsList(ElectronicType electronicsId, ProductType productId)
        {
            if (electronicsId == null)
            {
                // A null electronics type yields an empty list without touching the resolver or
                // the configuration.
                return new List<IUiDeviceSystem>();
            }
            var systems = ResolveAllSystems(electronicsId);
            var electronicsSystems = _configurationHolder.GetAvailableSystems(productId) ?? System.Collections.Immutable.ImmutableList<long>.Empty;
            var productSystems = _configurationHolder.GetAvailableSystems(electronicsId) ?? System.Collections.Immutable.ImmutableList<long>.Empty;
            // Union drops duplicate ids, and a null configuration list counts as empty. With ids
            // {1, 3} and {3, 5} and resolved systems 5, 2 and 1, the result is [1, 5].
            var systemIds = electronicsSystems.Union(productSystems);

            // Returns null rather than an empty list if the resolver returns null.
            return systems?.Where(system => systemIds.Contains(system.Id)).OrderBy(sys => sys.Id).ToList();
        }

        private IList<IUiDeviceSystem> ResolveAllSystems(ElectronicType electronicsId)
        {
            return _contextResolver.ResolveAll<IUiDeviceSystem>(electronicsId);
        }

        public IUiDeviceSystem GetSystemUi(ElectronicType id, long systemId)
        {
            var systems = ResolveAllSystems(id);
            // SingleOrDefault gives null when nothing matches and throws if two resolved systems
            // share the id.
            return systems?.SingleOrDefault(systemL => systemL.Id == systemId);
        }

        public BelnoVia.Systems.UiDeviceSystems.IUiPlatformSystem GetPlatformSystemUi(long systemId)
        {
            var systems = ResolveAllPlatformSystems();
            return systems?.SingleOrDefault(systemL => systemL.Id == systemId);
        }

        private IList<BelnoVia.Systems.UiDeviceSystems.IUiPlatformSystem> ResolveAllPlatformSystems()
        {
            // Platform systems are resolved without an electronics type, unlike ResolveAllSystems.
            return _contextResolver.ResolveAll< BelnoVia.Systems.UiDeviceSystems.IUiPlatformSystem>();
        }
    }
}
