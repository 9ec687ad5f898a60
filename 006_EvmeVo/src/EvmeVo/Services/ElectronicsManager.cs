using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using EvmeVo.Dtos;
using EvmeVo.KnowledgeBase;
using GeneralModuleCore.Services;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using Unity;

namespace EvmeVo.Services
{
	/// <summary>
	/// Finds the electronics on the serial ports, the network and in setups, and connects them:
	/// an electronic is handed to the module whose id is its electronic type, which builds its
	/// controller. A type that no module serves is connected without a controller.
	/// </summary>
	public class ElectronicsManager : IElectronicsManager, IConnectionManager, IComportManager, IConnectedInterfacesManager
	{
		private readonly ConcurrentDictionary<EntityId, (ElectronicItemState Item, IDevicePort Port)> _connected =
			new ConcurrentDictionary<EntityId, (ElectronicItemState, IDevicePort)>();

		[Dependency]
		public IPlatformContextResolver ContextResolver { private get; set; }

		[Dependency]
		public IProductManager ProductManager { private get; set; }

		[Dependency]
		public IPollingPauseManager PollingPauseManager { private get; set; }

		/// <summary>Development mode's dummy electronics; none otherwise.</summary>
		[OptionalDependency]
		public IElectronicProvider ElectronicProvider { private get; set; }

		public event Action<ElectronicItemState> PortAdded;

		public event Action<ElectronicItemState> PortRemoved;

		/// <summary>
		/// Nothing to prepare: each connection is announced as it is made.
		/// </summary>
		public void Initialize()
		{
		}

		public ImmutableList<DeviceDetailDto> GetAvailablePorts()
		{
			var devices = GetAllComPorts()
				.Where(port => EvmeVoConstants.OptoVidPidList.Any(ids => ids.Item2 == port.Pid))
				.Select(TryToConnect)
				.Where(device => device != null)
				.ToImmutableList();
			return ElectronicProvider?.ProvideElectronics(devices) ?? devices;
		}

		/// <summary>
		/// Identifies the board on the port with the first initialization controller that supports
		/// it; null when none does.
		/// </summary>
		public DeviceDetailDto TryToConnect(IDevicePort devicePort)
		{
			foreach (var controller in ControllersConnectedTo(devicePort))
			{
				var properties = controller.ElectronicsType;
				controller.Disconnect(true);
				if (properties != null)
					return new DeviceDetailDto(devicePort, new ElectronicItemState(properties.SerialNumber, properties));
			}

			return null;
		}

		/// <summary>
		/// The initialization controllers that support the port and connect to it, tried one by
		/// one as they are asked for.
		/// </summary>
		private IEnumerable<IInterceptorInitializationController> ControllersConnectedTo(IDevicePort port)
		{
			return ContextResolver.ResolveAll<IInterceptorInitializationController>()
				.Where(controller => controller.IsSupportedController(port) && controller.Connect(port));
		}

		public ElectronicItemState Connect(DeviceDetailDto device)
		{
			var controller = ControllersConnectedTo(device.Port).FirstOrDefault();
			if (controller == null)
				return null;
			var properties = device.ElectronicItem.Properties ?? controller.ElectronicsType;
			controller.Disconnect(true);

			return ConnectToModule(new ElectronicItemState(device.ElectronicItem.Id, properties), device.Port,
				EConnectionType.ComPort, specific => specific.Connect(device.Port));
		}

		public ElectronicItemState Connect(EthernetDeviceDetailDto device)
		{
			return ConnectToModule(new ElectronicItemState(device.ElectronicItem.Id, device.ElectronicItem.Properties), null,
				EConnectionType.Ethernet, specific => specific.Connect(device.IpPair));
		}

		public ElectronicItemState Connect(OtherSetupDevice device)
		{
			return ConnectToModule(device.ElectronicItem, device.DeviceInfo, EConnectionType.ComPort,
				specific => specific.Connect(device.DeviceInfo));
		}

		/// <summary>
		/// The setup module builds the setup's controller from the controllers of its required
		/// electronics and of its other devices, all connected before.
		/// </summary>
		public ElectronicItemState Connect(SetupDetailDto setup, List<EntityId> requiredElectronics)
		{
			var setupResolver = Resolve<ISetupControllerResolver>(setup.ElectronicItem.Properties.Type);
			if (setupResolver == null)
				return null;
			var setupItem = new ElectronicItemState(setup.ElectronicItem.Id, setup.ElectronicItem.Properties, requiredElectronics, true);
			var controllers = requiredElectronics
				.Concat(setup.OtherSetupDevices.Select(device => device.ElectronicItem.Id))
				.Where(_connected.ContainsKey)
				.Select(id => GetController(_connected[id].Item))
				.Where(controller => controller != null)
				.ToArray();
			setupResolver.Resolve(setupItem.Id, setupItem.Properties, requiredElectronics, controllers);
			_connected[setupItem.Id] = (setupItem, null);
			return setupItem;
		}

		public void Disconnect(ElectronicItemState electronic)
		{
			if (!_connected.TryRemove(electronic.Id, out var connection))
				return;
			if (connection.Item.IsSetup)
			{
				Resolve<ISetupControllerResolver>(electronic.Properties.Type)?.Unregister(electronic.Id);
				return;
			}

			var resolver = Resolve<IDeviceControllerResolver>(electronic.Properties.Type);
			if (resolver?.Get(electronic.Id) is ISpecificDeviceController controller)
			{
				controller.Disconnect(true);
				resolver.Unregister(electronic.Id);
				PortRemoved?.Invoke(connection.Item);
			}
		}

		public bool Reconnect(ElectronicItemState device)
		{
			var controller = GetController(device);
			// The polling drops a port that stops answering; once reconnected, it is polled again.
			var dropped = controller != null && !controller.IsConnected();
			if (!(controller?.Reconnect() ?? false))
				return false;
			if (dropped)
				PortAdded?.Invoke(device);
			return true;
		}

		public ImmutableList<KeyValuePair<string, string>> GetProperties(EntityId electronicId, ElectronicType electronicType)
		{
			if (!_connected.TryGetValue(electronicId, out var connection))
				return ImmutableList<KeyValuePair<string, string>>.Empty;
			var properties = GetController(connection.Item)?.GetElectronicProperties()
			                 ?? new IProperty[]
			                 {
				                 new GeneralModuleCore.Device.Properties.ElectronicTypeProperty(connection.Item.Properties.Type.Type),
				                 new GeneralModuleCore.Device.Properties.ElectronicSerialNumberProperty(connection.Item.Properties.SerialNumber)
			                 };
			return WithKeys(properties, ContextResolver.ResolveAll<IPropertyWithKey>(electronicType));
		}

		/// <summary>
		/// Each property is shown under the key of the registered property-with-key that derives
		/// from its class, or under its class name where the module has none.
		/// </summary>
		internal static ImmutableList<KeyValuePair<string, string>> WithKeys(IEnumerable<IProperty> properties, IList<IPropertyWithKey> keys)
		{
			return properties
				.Select(property => new KeyValuePair<string, string>(
					keys.FirstOrDefault(key => property.GetType().IsInstanceOfType(key))?.Key ?? property.GetType().Name,
					property.Value))
				.ToImmutableList();
		}

		public async Task<ImmutableList<EthernetDeviceDetailDto>> GetAvailableEthernetDevices()
		{
			var searches = ContextResolver.ResolveAll<IEthernetDeviceSearcher>().Select(searcher => searcher.SearchDevices());
			return (await Task.WhenAll(searches)).SelectMany(devices => devices).ToImmutableList();
		}

		/// <summary>
		/// The searchers number their setups one after another.
		/// </summary>
		public async Task<ImmutableList<SetupDetailDto>> GetAvailableSetups(List<DeviceDetailDto> comportDevices,
			List<EthernetDeviceDetailDto> ethernetDevices)
		{
			var setups = new List<SetupDetailDto>();
			foreach (var searcher in ContextResolver.ResolveAll<ISetupSearcher>())
			{
				setups.AddRange(await searcher.GetSetups(comportDevices, ethernetDevices, setups.Count));
			}

			return setups.ToImmutableList();
		}

		public void PausePollingPort(EntityId electronicId)
		{
			PollingPauseManager.PausePolling(electronicId);
		}

		public void RestartPollingPort(EntityId electronicId)
		{
			PollingPauseManager.RestartPolling(electronicId);
		}

		/// <summary>
		/// On a system without device management (not Windows) no port is listed.
		/// </summary>
		public List<ComPort> GetAllComPorts()
		{
			try
			{
				return GetSystemComPorts();
			}
			catch (Exception)
			{
				return new List<ComPort>();
			}
		}

		public ComPort GetPort(EntityId electronicId)
		{
			return _connected.TryGetValue(electronicId, out var connection) ? connection.Port as ComPort : null;
		}

		private static List<ComPort> GetSystemComPorts()
		{
			var ports = new List<ComPort>();
			using (var searcher = new ManagementObjectSearcher("SELECT Name, PNPDeviceID FROM Win32_PnPEntity WHERE Name LIKE '%(COM%)'"))
			{
				foreach (var device in searcher.Get())
				{
					var number = Regex.Match((string) device["Name"], @"\(COM(\d+)\)").Groups[1].Value;
					var ids = Regex.Match((string) device["PNPDeviceID"] ?? "", @"VID_(\w{4}).*PID_(\w{4})");
					ports.Add(new ComPort(int.Parse(number), ids.Groups[1].Value, ids.Groups[2].Value));
				}
			}

			return ports;
		}

		/// <summary>
		/// A module builds the controller and connects it; the connection is announced for polling
		/// and the electronic's products are held.
		/// </summary>
		private ElectronicItemState ConnectToModule(ElectronicItemState item, IDevicePort port,
			EConnectionType connectionType, Func<ISpecificDeviceController, bool> connect)
		{
			var resolver = Resolve<IDeviceControllerResolver>(item.Properties.Type);
			if (resolver != null)
			{
				var controller = resolver.Resolve(item.Properties, item.Id, connectionType);
				if (!connect(controller))
				{
					resolver.Unregister(item.Id);
					return null;
				}

				controller.AssignProducts();
				ProductManager.AddProductsInHolder(item, controller.ProductTypesList.ToList());
			}

			_connected[item.Id] = (item, port);
			if (resolver != null)
				PortAdded?.Invoke(item);
			return item;
		}

		private ISpecificDeviceController GetController(ElectronicItemState electronic)
		{
			return Resolve<IDeviceControllerResolver>(electronic.Properties.Type)?.Get(electronic.Id);
		}

		/// <summary>
		/// What the module of the electronic type has registered; null where it has nothing.
		/// </summary>
		private T Resolve<T>(ElectronicType electronicType) where T : class
		{
			try
			{
				return ContextResolver.Resolve<T>(electronicType);
			}
			catch (ResolutionFailedException)
			{
				return null;
			}
		}
	}
}
