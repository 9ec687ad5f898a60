using System.Collections.Generic;
using OptoProductModuleApi.Device;

namespace EvmeVo.Services
{
	public interface IComportManager
	{
		/// <summary>The serial ports of this computer, with the USB ids of their adapters.</summary>
		List<ComPort> GetAllComPorts();
	}
}
