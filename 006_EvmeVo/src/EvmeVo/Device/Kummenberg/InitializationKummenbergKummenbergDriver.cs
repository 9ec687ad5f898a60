/*
 * Exposes the Kummenberg driver base through IInitializationKummenbergDriver. Each explicit
 * interface member passes its arguments to the base method of the same name and returns its result
 * unchanged. Together they cover sends with and without a response, and switches to pro, simple
 * and DFU mode.
 */
using GeneralModuleCore.Device.Kummenberg;
using OptoProductModuleApi.Device;

namespace EvmeVo.Device.Kummenberg
{
	public class InitializationKummenbergKummenbergDriver : AbstractKummenbergComPortDeviceDriver, IInitializationKummenbergDriver
	{
		bool IKummenbergDeviceDriver.SendMessageNoResponseLocked(byte[] message, int customTimeout)
		{
			return base.SendMessageNoResponseLocked(message, customTimeout);
		}

		byte[] IKummenbergDeviceDriver.SendMessageWithResponseLocked(byte[] message, int responseLength)
		{
			return base.SendMessageWithResponseLocked(message, responseLength);
		}

		bool IKummenbergDeviceDriver.ChangeModeToProLocked()
		{
			return base.ChangeModeToProLocked();
		}

		bool IKummenbergDeviceDriver.ChangeModeToSimpleLocked()
		{
			return base.ChangeModeToSimpleLocked();
		}

		bool IKummenbergDeviceDriver.GoToDfuModeLocked()
		{
			return base.GoToDfuModeLocked();
		}
	}
}
