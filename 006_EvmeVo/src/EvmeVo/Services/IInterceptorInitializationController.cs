using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;

namespace EvmeVo.Services
{
	/// <summary>
	/// Identifies the board on a port: once connected, ElectronicsType tells what it is.
	/// </summary>
	public interface IInitializationController : IDeviceController
	{
		ElectronicProperties ElectronicsType { get; }
	}

	/// <summary>
	/// An initialization controller that also tells whether a port may hold its kind of board.
	/// </summary>
	public interface IInterceptorInitializationController : IInitializationController
	{
		bool IsSupportedController(IDevicePort device);
	}
}
