using EvmeVo.Services;
using GeneralModuleCore.Device.Gardasoft;

namespace EvmeVo.Device.Gardasoft
{
	/// <summary>
	/// Resolves the Gardasoft controller by its own type; it declares nothing new.
	/// </summary>
	public interface IInitializationGardasoftController : IInitializationController
	{
	}

	public interface IInterceptorInitializationGardasoftController : IInitializationGardasoftController, IInterceptorInitializationController
	{
	}

	public interface IInitializationGardasoftTransporter : IInitializationTransporter
	{
		/// <summary>
		/// Only the firmware version is added to the shared transporter.
		/// </summary>
		string GetFirmwareVersion();
	}

	public interface IInitializationGardasoftDeviceDriver : IGardasoftGeneralDeviceDriver
	{
	}
}
