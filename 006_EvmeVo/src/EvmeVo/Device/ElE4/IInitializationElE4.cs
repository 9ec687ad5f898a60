using EvmeVo.Services;
using GeneralModuleCore.Device.ElE4;

namespace EvmeVo.Device.ElE4
{
	/// <summary>
	/// Resolves the ElE4 controller by its own type; adds no members.
	/// </summary>
	public interface IInitializationElE4Controller : IInitializationController
	{
	}

	public interface IInterceptorInitializationElE4Controller : IInitializationElE4Controller, IInterceptorInitializationController
	{
	}

	public interface IInitializationElE4Transporter : IInitializationTransporter
	{
		/// <summary>
		/// Returns whether the start message was sent.
		/// </summary>
		bool SendStartMessage();
	}

	public interface IInitializationElE4Driver : IElE4GeneralDeviceDriver
	{
	}
}
