using OptoProductModuleApi.Device;

namespace EvmeVo.Device
{
	/// <summary>
	/// The link an initialization controller identifies a board through.
	/// </summary>
	public interface IInitializationTransporter
	{
		bool Connect(IDevicePort port);
		void Disconnect();
		bool IsConnected();
		bool Reconnect();
		string GetElectronicSerialNumber();
	}
}
