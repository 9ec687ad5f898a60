/*
 * Identifies an ElE4 board over a port. Connect opens the injected transporter, sends the start
 * message, then reads the serial number into ElectronicsType. The other members pass straight to
 * the transporter, so Transporter must be injected before any call.
 */
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using Unity;

namespace EvmeVo.Device.ElE4
{
	public class InitializationElE4Controller : IInitializationElE4Controller
	{
		[Dependency]
		public IInitializationElE4Transporter Transporter { private get; set; }

		public ElectronicProperties ElectronicsType { get; private set; }

		public bool Connect(IDevicePort port)
		{
			if (!Transporter.Connect(port)) return false;
			// A failed start message disconnects the transporter and returns false.
			if (!Transporter.SendStartMessage())
			{
				Transporter.Disconnect();
				return false;
			}
			var serialNumber = Transporter.GetElectronicSerialNumber();

			// A null serial number is stored as "NoSerialNumber". The type name is the same for
			// every board found here.
			ElectronicsType = new ElectronicProperties(new ElectronicType("ElE4Driver"), serialNumber ?? "NoSerialNumber");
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
