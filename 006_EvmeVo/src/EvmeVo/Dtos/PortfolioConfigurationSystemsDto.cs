/*
 * Holds the main and other system id lists, stored as given as immutable lists.
 */
using System.Collections.Immutable;

namespace EvmeVo.Dtos
{
	public class PortfolioConfigurationSystemsDto
	{
		public PortfolioConfigurationSystemsDto(IImmutableList<long> mainSystems, IImmutableList<long> otherSystems)
		{
			MainSystems = mainSystems;
			OtherSystems = otherSystems;
		}

		public IImmutableList<long> MainSystems { get; private set; }

		public IImmutableList<long> OtherSystems { get; private set; }
	}
}
