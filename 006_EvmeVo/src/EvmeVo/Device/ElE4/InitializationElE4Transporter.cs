/*
 * Gives the ElE4 transporter base a new InitializationElE4Driver at construction, and exposes the
 * base SendStartMessage through IInitializationElE4Transporter.
 */
using GeneralModuleCore.Device.ElE4;
using OptoProductModuleApi.Device;

namespace EvmeVo.Device.ElE4
{
	public class InitializationElE4Transporter : AbstractElE4GeneralTransporter<IInitializationElE4Driver>, IInitializationElE4Transporter
	{
		public InitializationElE4Transporter()
		{
			Driver = new InitializationElE4Driver();
		}

		bool IInitializationElE4Transporter.SendStartMessage()
		{
			return base.SendStartMessage();
		}
	}
}
