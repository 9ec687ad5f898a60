/*
 * Identifies a Gardasoft controller on a port. Connect opens the injected transporter, reads the
 * firmware version and serial number, and records ElectronicsType only when a firmware version
 * came back. Disconnect, IsConnected and Reconnect pass straight to the transporter.
 */
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using Unity;

namespace EvmeVo.Device.Gardasoft
{
	public class InitializationGardasoftController : IInitializationGardasoftController
	{
		[Dependency]
		public IInitializationGardasoftTransporter Transporter { private get; set; }

		public ElectronicProperties ElectronicsType { get; private set; }

		public bool Connect(IDevicePort port)
		{
			if (!Transporter.Connect(port)) return false;
			var f = Transporter.GetFirmwareVersion();
			var serialNumber = Transporter.GetElectronicSerialNumber();

			// Without a firmware version the transporter is closed and Connect fails, which
			// discards the serial number read above.
			if (f == null)
			{
				Transporter.Disconnect();
				return false;
			}

			ElectronicsType = new ElectronicProperties(new ElectronicType("Gardasoft-Driver"), serialNumber ?? "NoSerialNumber");
			return true;
		}

		public void Disconnect(bool cleanUp)
		{
			if(cleanUp) CleanUpDevice();
			Transporter.Disconnect();
		}

		public bool IsConnected()
		{
			return Transporter.IsConnected();
		}

		public bool Reconnect()
		{
			return Transporter.Reconnect();
		}

		public void CleanUpDevice()
		{
		}
	}
}
