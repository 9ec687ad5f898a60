/*
 * Binds the Kummenberg transporter base, typed with InitializationKummenbergKummenbergDriver, to
 * IInitializationKummenbergTransporter. The mode switches and board firmware id reads forward to
 * the base methods, and the constructor adds nothing.
 */
using GeneralModuleCore.Device.Kummenberg;
using OptoProductModuleApi.Device;

namespace EvmeVo.Device.Kummenberg
{
	public class InitializationKummenbergTransporter
		: AbstractKummenbergDeviceTransporter<InitializationKummenbergKummenbergDriver, IInitializationKummenbergDriver>,
		  IInitializationKummenbergTransporter
	{
		public InitializationKummenbergTransporter()
		{
		}

		bool IInitializationKummenbergTransporter.ChangeModeToPro()
		{
			return base.ChangeModeToPro();
		}

		bool IInitializationKummenbergTransporter.ChangeModeToSimple()
		{
			return base.ChangeModeToSimple();
		}

		int IInitializationKummenbergTransporter.GetBoardFirmwareId()
		{
			return base.GetBoardFirmwareId();
		}
	}
}
