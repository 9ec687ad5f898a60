using GeneralModuleUi.Module;
using GeneralModuleUi.Services;
using OptoProductModuleApi.Dtos;
using OptoProductModuleApi.Holders;
using Unity;
using Xunit;

namespace BelnoVia.Tests.GeneralModuleUi
{
    public class GeneralUiRegistrarTests
    {
        /// <summary>
        /// Builds a new container on every call, so a test that registers twice gets two
        /// independent holders.
        /// </summary>
        private static UnityContainer Register(bool isDevelopment)
        {
            var container = new UnityContainer();
            new GeneralUiRegistrar().Register(container, isDevelopment);
            return container;
        }

        [Fact]
        public void ManagersAreRegisteredAsSingletonsUnderTheirInterface()
        {
            var container = Register(true);

            var first = container.Resolve<IFileSystemProviderManager>();

            Assert.IsType<FileSystemProviderManager>(first);
            // The same instance on a second resolve shows a singleton registration; a transient
            // one would fail here.
            Assert.Same(first, container.Resolve<IFileSystemProviderManager>());
            Assert.True(container.IsRegistered<IErrorMessageManager>());
        }

        [Fact]
        public void ClassesWithoutAnAcceptedSuffixAreNotRegisteredAsSingletons()
        {
            // DeviceNotRespondingDeviceError implements a single interface but its name ends
            // with none of the accepted suffixes.
            Assert.False(Register(false).IsRegistered<IDeviceError>());
        }

        [Fact]
        public void DevelopmentFlagIsSetOnTheContainersHolder()
        {
            Assert.True(Register(true).Resolve<IDevelopmentHolder>().IsDevelopment);
            // Each call has its own container, so the false result can't be masked by the earlier
            // true one.
            Assert.False(Register(false).Resolve<IDevelopmentHolder>().IsDevelopment);
        }
    }
}
