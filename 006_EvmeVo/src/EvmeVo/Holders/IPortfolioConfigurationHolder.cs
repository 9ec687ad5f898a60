using System.Collections.Immutable;
using EvmeVo.Dtos;
using OptoProductModuleApi.Dtos;

namespace EvmeVo.Holders
{
    /// <summary>
    /// Which systems each electronic type and each product offers.
    /// </summary>
    public interface IPortfolioConfigurationHolder
    {
        void UpdateConfiguration(PortfolioConfigurationDto configuration);

        IImmutableList<long> GetMainSystems(ProductType productType);

        IImmutableList<long> GetOtherSystems(ProductType productType);

        /// <summary>The main and other systems of the product; none for an unknown product.</summary>
        IImmutableList<long> GetAvailableSystems(ProductType productType);

        /// <summary>The main and other systems of the electronic; none for an unknown type.</summary>
        IImmutableList<long> GetAvailableSystems(ElectronicType electronicType);
    }
}
