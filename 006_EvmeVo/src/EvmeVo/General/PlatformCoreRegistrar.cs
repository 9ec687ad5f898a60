using EvmeVo.Device.ElE4;
using EvmeVo.Device.Gardasoft;
using EvmeVo.Device.Kummenberg;
using EvmeVo.Holders;
using EvmeVo.Services;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace EvmeVo.General
{
	/// <summary>
	/// Registers the core's services in the root container. In development mode the boards are
	/// simulated by the dummy transporters and the dummy electronics.
	/// </summary>
	public class PlatformCoreRegistrar
	{
		public void Register(UnityContainer container, bool isDevelopment)
		{
			// Singleton; Unity calls PostConstructor with the container after building it.
			container.RegisterType<IPlatformContextResolver, PlatformContextResolver>(
				new ContainerControlledLifetimeManager(), new InjectionMethod("PostConstructor", container));
			container.RegisterType<IPortfolioConfigurationHolder, PortfolioConfigurationHolder>(new ContainerControlledLifetimeManager());
			container.RegisterType<IProductManager, ProductManager>(new ContainerControlledLifetimeManager());

			// One manager serves the electronics, the connections and the ports.
			container.RegisterType<ElectronicsManager>(new ContainerControlledLifetimeManager());
			// Each factory resolves the one singleton, so all four interfaces share one instance;
			// registering each to the type directly would build four managers.
			container.RegisterFactory<IElectronicsManager>(c => c.Resolve<ElectronicsManager>());
			container.RegisterFactory<IConnectionManager>(c => c.Resolve<ElectronicsManager>());
			container.RegisterFactory<IComportManager>(c => c.Resolve<ElectronicsManager>());
			container.RegisterFactory<IConnectedInterfacesManager>(c => c.Resolve<ElectronicsManager>());

			// No lifetime manager, so every resolve builds a new controller.
			container.RegisterType<IInitializationKummenbergDeviceController, InitializationKummenbergController>();
			container.RegisterType<IInitializationGardasoftController, InitializationGardasoftController>();
			container.RegisterType<IInitializationElE4Controller, InitializationElE4Controller>();

			// Only the transporters differ between modes; the controllers above are the same in
			// both.
			if (isDevelopment)
			{
				container.RegisterType<IInitializationKummenbergTransporter, DummyInitializationKummenbergTransporter>();
				container.RegisterType<IInitializationGardasoftTransporter, DummyInitializationGardasoftTransporter>();
				container.RegisterType<IInitializationElE4Transporter, DummyInitializationElE4Transporter>();
				// Singleton; only development mode registers IElectronicProvider in this method.
				container.RegisterType<IElectronicProvider, DummyElectronicProvider>(new ContainerControlledLifetimeManager());
			}
			else
			{
				container.RegisterType<IInitializationKummenbergTransporter, InitializationKummenbergTransporter>();
				container.RegisterType<IInitializationGardasoftTransporter, InitializationGardasoftTransporter>();
				container.RegisterType<IInitializationElE4Transporter, InitializationElE4Transporter>();
			}
		}
	}
}
