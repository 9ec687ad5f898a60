/*
 * Gives the Gardasoft transporter base a new InitializationGardasoftDeviceDriver on construction,
 * and makes the base GetFirmwareVersion available through IInitializationGardasoftTransporter.
 */
using GeneralModuleCore.Device.Gardasoft;
using OptoProductModuleApi.Device;

namespace EvmeVo.Device.Gardasoft
{
	public class InitializationGardasoftTransporter
		: AbstractGardasoftGeneralTransporter<IInitializationGardasoftDeviceDriver>, IInitializationGardasoftTransporter
	{
		public InitializationGardasoftTransporter()
		{
			Driver = new InitializationGardasoftDeviceDriver();
		}

		string IInitializationGardasoftTransporter.GetFirmwareVersion()
		{
			return base.GetFirmwareVersion();
		}
	}
}
