/*
 * Wraps an injected Kummenberg controller and forwards every member to it. It adds
 * IsSupportedController, which decides whether a port carries a Kummenberg board.
 */
using OptoProductModuleApi.Device;
using Unity;

namespace EvmeVo.Device.Kummenberg
{
	public class InterceptorInitializationKummenbergController : IInterceptorInitializationKummenbergController
	{
		private IInitializationKummenbergDeviceController _sourceController;

		public bool IsSupportedController(IDevicePort device)
		{
			// Pid "A31E" is accepted at once without opening the port. "6001" and "EA60" need a
			// trial Connect, always followed by Disconnect(true), which closes the port again.
			if (device.Pid == "A31E") return true;
			var result = false;
			if (device.Pid == "6001" || device.Pid == "EA60")
			{
				result = Connect(device);
				Disconnect(true);
			}
			return result;
		}

		[Dependency]
		public IInitializationKummenbergDeviceController SourceController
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
	}
}
