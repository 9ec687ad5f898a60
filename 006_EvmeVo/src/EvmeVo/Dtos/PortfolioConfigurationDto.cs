/*
 * Holds a versioned configuration of system id lists, keyed both by electronic type and by product
 * type.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using OptoProductModuleApi.Dtos;

namespace EvmeVo.Dtos
{
	public class PortfolioConfigurationDto
	{
		public int Version { get; private set; }

		public ImmutableDictionary<ElectronicType, PortfolioConfigurationSystemsDto> ElectronicsConfiguration { get; private set; }

		public ImmutableDictionary<ProductType, PortfolioConfigurationSystemsDto> ProductConfiguration { get; private set; }

		public PortfolioConfigurationDto(int version, IDictionary<ElectronicType, PortfolioConfigurationSystemsDto> electronicsConfiguration, IDictionary<ProductType, PortfolioConfigurationSystemsDto> productConfiguration)
		{
			Version = version;
			// ToImmutableDictionary copies the passed dictionaries, so later changes by the caller
			// don't reach this object.
			ElectronicsConfiguration = electronicsConfiguration.ToImmutableDictionary();
			ProductConfiguration = productConfiguration.ToImmutableDictionary();
		}
	}
}
