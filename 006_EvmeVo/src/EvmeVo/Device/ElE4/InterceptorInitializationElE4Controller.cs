/*
 * Wraps an injected ElE4 controller and forwards every member to it. It adds
 * IsSupportedController, which probes whether a port carries an ElE4 board.
 */
using OptoProductModuleApi.Device;
using Unity;

namespace EvmeVo.Device.ElE4
{
	public class InterceptorInitializationElE4Controller : IInterceptorInitializationElE4Controller
	{
		private IInitializationElE4Controller _sourceController;

		[Dependency]
		public IInitializationElE4Controller SourceController
		{
			set { _sourceController = value; }
		}

		public OptoProductModuleApi.Dtos.ElectronicProperties ElectronicsType
		{
			get { return _sourceController.ElectronicsType; }
		}

		public bool Connect(IDevicePort port)
		{
			return _sourceController.Connect(port);
		}

		public void Disconnect(bool cleanUp)
		{
			_sourceController.Disconnect(cleanUp);
		}

		public bool IsConnected()
		{
			return _sourceController.IsConnected();
		}

		public bool Reconnect()
		{
			return _sourceController.Reconnect();
		}

		public void CleanUpDevice()
		{
			_sourceController.CleanUpDevice();
		}

		public bool IsSupportedController(IDevicePort device)
		{
			// Only ports with Pid "2018" are probed. A trial Connect decides the answer, and
			// Disconnect(true) follows in every case, so the port is released whether or not the
			// probe worked.
			if (device.Pid == "2018")
			{
				var result = Connect(device);
				Disconnect(true);
				return result;
			}
			return false;
		}
	}
}
