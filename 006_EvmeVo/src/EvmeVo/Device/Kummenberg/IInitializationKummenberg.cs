using EvmeVo.Services;
using GeneralModuleCore.Device.Kummenberg;

namespace EvmeVo.Device.Kummenberg
{
	/// <summary>
	/// Resolves the Kummenberg controller by its own type, adding no members.
	/// </summary>
	public interface IInitializationKummenbergDeviceController : IInitializationController
	{
	}

	public interface IInterceptorInitializationKummenbergController : IInitializationKummenbergDeviceController, IInterceptorInitializationController
	{
	}

	public interface IInitializationKummenbergTransporter : IInitializationTransporter
	{
		/// <summary>
		/// Each mode change returns whether it succeeded.
		/// </summary>
		bool ChangeModeToPro();
		bool ChangeModeToSimple();
		int GetBoardFirmwareId();
	}

	public interface IInitializationKummenbergDriver : IKummenbergDeviceDriver
	{
	}
}
