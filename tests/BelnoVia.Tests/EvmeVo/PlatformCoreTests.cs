using System.Linq;
using EvmeVo.Device.Kummenberg;
using EvmeVo.Dtos;
using EvmeVo.General;
using EvmeVo.Holders;
using EvmeVo.Services;
using GeneralModuleCore.Services;
using OptoProductModuleApi.Dtos;
using Unity;
using Xunit;

namespace BelnoVia.Tests.EvmeVo
{
    [Collection("Core loader")]
    public class PlatformCoreTests
    {
        [Fact]
        public void DevelopmentModeSimulatesTheBoardsAndListsTheDummyElectronics()
        {
            var container = CoreLoader.Load(true);

            var ports = container.Resolve<IElectronicsManager>().GetAvailablePorts();

            Assert.IsType<DummyInitializationKummenbergTransporter>(container.Resolve<IInitializationKummenbergTransporter>());
            // Development mode lists the dummy electronics in this order, with two ICC-4C.
            Assert.Equal(new[] {"MR-E-2", "ICC-4C", "ICC-4C", "Gardasoft-Driver", "XPR-Driver"},
                ports.Select(port => port.ElectronicItem.Properties.Type.Type));
        }

        [Fact]
        public void NormalModeTalksToRealBoardsAndInventsNoElectronics()
        {
            var container = CoreLoader.Load(false);

            Assert.IsType<InitializationKummenbergTransporter>(container.Resolve<IInitializationKummenbergTransporter>());
            // Normal mode registers no provider of dummy electronics, so no ports are listed.
            Assert.False(container.IsRegistered<IElectronicProvider>());
            Assert.Empty(container.Resolve<IElectronicsManager>().GetAvailablePorts());
        }

        [Fact]
        public void OneManagerServesElectronicsConnectionsAndPortsAndSharesThePauseState()
        {
            var container = CoreLoader.Load(true);
            var electronic = new EntityId(42, "board");

            container.Resolve<IConnectionManager>().PausePollingPort(electronic);

            // The same instance sits behind both interfaces, which is why pausing through one is
            // seen through IPollingPauseManager.
            Assert.Same(container.Resolve<IElectronicsManager>(), container.Resolve<IConnectionManager>());
            Assert.Same(container.Resolve<IComportManager>(), container.Resolve<IConnectedInterfacesManager>());
            Assert.True(container.Resolve<IPollingPauseManager>().IsPollingPaused(electronic));
            container.Resolve<IConnectionManager>().RestartPollingPort(electronic);
            Assert.False(container.Resolve<IPollingPauseManager>().IsPollingPaused(electronic));
        }

        [Fact]
        public void PortfolioSeededAtStartIsReadBackByElectronicAndByProduct()
        {
            var holder = CoreLoader.Load(true).Resolve<IPortfolioConfigurationHolder>();

            // Systems come back in the seeded order, not sorted.
            Assert.Equal(new long[] {3, 9, 10, 6, 4, 8}, holder.GetMainSystems(new ProductType("XPR-20 (ICC-4c)")));
            Assert.Equal(new long[] {1001, 1002, 1003, 1007, 1005, 1006, 1004}, holder.GetAvailableSystems(new ElectronicType("ICC-4C")));
            // A board running the ECC-1C firmware offers the ECC-1C systems.
            Assert.Equal(new long[] {1001, 1002, 1005, 1006, 1004}, holder.GetAvailableSystems(new ElectronicType("ICC-4C", "ECC-1C")));
            // An unknown type gives an empty list.
            Assert.Empty(holder.GetAvailableSystems(new ElectronicType("Unknown")));
        }

        private interface IModuleService
        {
        }

        private class FirstModuleService : IModuleService
        {
        }

        private class SecondModuleService : IModuleService
        {
        }

        [Fact]
        public void PlatformResolverResolvesByElectronicTypeInThatModulesContext()
        {
            var root = CoreLoader.Load(true);
            foreach (var (id, service) in new[] {("ICC-4C", (IModuleService) new FirstModuleService()), ("MR-E-2", new SecondModuleService())})
            {
                var context = new ModuleContextDto(new UnityContainer(), new ElectronicType(id, null));
                context.Context.RegisterInstance(service);
                // Also registered under a name, because Unity's ResolveAll returns named
                // registrations only.
                context.Context.RegisterInstance("named", service);
                // Each module context is registered in the root under its type id.
                root.RegisterInstance(id, context);
            }

            var resolver = root.Resolve<IPlatformContextResolver>();

            // The context is found by the first type id; the "ECC-1C" part does not change it.
            Assert.IsType<FirstModuleService>(resolver.Resolve<IModuleService>(new ElectronicType("ICC-4C", "ECC-1C")));
            Assert.IsType<SecondModuleService>(resolver.ResolveAll<IModuleService>(new ElectronicType("MR-E-2")).Single());
            // No context is registered for XPR-Driver, so the root container answers.
            Assert.Same(root.Resolve<IProductManager>(), resolver.Resolve<IProductManager>(new ElectronicType("XPR-Driver")));
        }
    }
}
