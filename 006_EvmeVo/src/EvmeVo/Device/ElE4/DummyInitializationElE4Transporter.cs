/*
 * Stands in for the ElE4 transporter without hardware: the connection state is a flag that Connect
 * and Reconnect set and Disconnect clears, start messages always succeed, and the serial number is
 * a fixed string.
 */
using OptoProductModuleApi.Device;

namespace EvmeVo.Device.ElE4
{
	public class DummyInitializationElE4Transporter : IInitializationElE4Transporter
	{
		private bool _isConnected;

		public bool Connect(IDevicePort port)
		{
			_isConnected = true;
			return true;
		}

		public void Disconnect()
		{
			_isConnected = false;
		}

		public bool IsConnected()
		{
			return _isConnected;
		}

		public bool Reconnect()
		{
			_isConnected = true;
			return true;
		}

		public string GetElectronicSerialNumber()
		{
			return "ELE41234";
		}

		public bool SendStartMessage()
		{
			return true;
		}
	}
}
