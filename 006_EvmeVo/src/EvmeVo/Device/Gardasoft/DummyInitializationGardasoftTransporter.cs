/*
 * Hardware-free Gardasoft transporter: a flag tracks the connection, Connect and Reconnect set it
 * and return true, and the serial number and firmware version are fixed strings, so the
 * controller's firmware check always passes.
 */
using OptoProductModuleApi.Device;

namespace EvmeVo.Device.Gardasoft
{
	public class DummyInitializationGardasoftTransporter : IInitializationGardasoftTransporter
	{
		private bool _connected;

		public bool Connect(IDevicePort port)
		{
			return _connected = true;
		}

		public void Disconnect()
		{
			_connected = false;
		}

		public bool IsConnected()
		{
			return _connected;
		}

		public bool Reconnect()
		{
			return _connected = true;
		}

		public string GetElectronicSerialNumber()
		{
			return "SNAB75369";
		}

		public string GetFirmwareVersion()
		{
			return "CL190 (HW01) V001";
		}
	}
}
