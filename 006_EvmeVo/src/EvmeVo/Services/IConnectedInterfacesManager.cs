using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;

namespace EvmeVo.Services
{
	public interface IConnectedInterfacesManager
	{
		/// <summary>The serial port a connected electronic is on; null for any other.</summary>
		ComPort GetPort(EntityId electronicId);
	}
}
