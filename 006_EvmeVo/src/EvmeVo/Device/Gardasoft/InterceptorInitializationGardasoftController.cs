/*
 * Wraps an injected Gardasoft controller and forwards every member to it. It adds
 * IsSupportedController, which decides by a trial connection.
 */
using OptoProductModuleApi.Device;
using Unity;

namespace EvmeVo.Device.Gardasoft
{
	public class InterceptorInitializationGardasoftController : IInterceptorInitializationGardasoftController
	{
		private IInitializationGardasoftController _sourceController;

		[Dependency]
		public IInitializationGardasoftController SourceController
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
			var result = false;
			// Only Pid "6001" or "EA60" is probed. The result of Connect is the answer, and
			// Disconnect(true) follows it so the port is closed again. Any other Pid returns false
			// without touching the port.
			if (device.Pid == "6001" || device.Pid == "EA60")
			{
				result = Connect(device);
				Disconnect(true);
			}
			return result;
		}
	}
}
