using System.Collections.Immutable;
using EvmeVo.Dtos;
using OptoProductModuleApi.Dtos;

namespace EvmeVo.Holders
{
    public class PortfolioConfigurationHolder : IPortfolioConfigurationHolder
    {
        /// <summary>
        /// Starts with an empty portfolio, so lookups made before the first update return empty
        /// lists rather than failing.
        /// </summary>
        private volatile PortfolioConfigurationDto _configuration =
            new PortfolioConfigurationDto(0, ImmutableDictionary<ElectronicType, PortfolioConfigurationSystemsDto>.Empty,
                ImmutableDictionary<ProductType, PortfolioConfigurationSystemsDto>.Empty);

        public void UpdateConfiguration(PortfolioConfigurationDto configuration)
        {
            // The whole configuration is swapped as one reference, and each lookup reads the field
            // once, so one call never mixes old and new settings.
            _configuration = configuration;
        }

        public IImmutableList<long> GetMainSystems(ProductType productType)
        {
            return Get(productType)?.MainSystems ?? ImmutableList<long>.Empty;
        }

        public IImmutableList<long> GetOtherSystems(ProductType productType)
        {
            return Get(productType)?.OtherSystems ?? ImmutableList<long>.Empty;
        }

        public IImmutableList<long> GetAvailableSystems(ProductType productType)
        {
            return AllSystems(Get(productType));
        }

        /// <summary>
        /// A board that runs another board's firmware (an ICC-4C as ECC-1C) offers the systems of
        /// the board it stands in for.
        /// </summary>
        public IImmutableList<long> GetAvailableSystems(ElectronicType electronicType)
        {
            // A board with a SubType is looked up under that type, with no subtype of its own. A
            // board without one is looked up under its Type. A type not in the portfolio gives an
            // empty list.
            _configuration.ElectronicsConfiguration.TryGetValue(
                new ElectronicType(electronicType.SubType ?? electronicType.Type, null), out var systems);
            return AllSystems(systems);
        }

        /// <summary>No product selected, or one not in the portfolio, has no systems.</summary>
        private PortfolioConfigurationSystemsDto Get(ProductType productType)
        {
            PortfolioConfigurationSystemsDto systems = null;
            if (productType != null)
                _configuration.ProductConfiguration.TryGetValue(productType, out systems);
            return systems;
        }

        private static IImmutableList<long> AllSystems(PortfolioConfigurationSystemsDto systems)
        {
            // Main systems come first, then the others. AddRange returns a new list and leaves the
            // held one unchanged.
            return systems?.MainSystems.AddRange(systems.OtherSystems) ?? ImmutableList<long>.Empty;
        }
    }
}
