using System;
using EvmeVo.Dtos;
using OptoProductModuleApi.Dtos;

namespace EvmeVo.Services
{
	/// <summary>
	/// Tells which electronics are connected, for the polling of their ports, and pauses that
	/// polling while a port is busy.
	/// </summary>
	public interface IConnectionManager
	{
		void Initialize();

		event Action<ElectronicItemState> PortAdded;

		event Action<ElectronicItemState> PortRemoved;

		void PausePollingPort(EntityId electronicId);

		void RestartPollingPort(EntityId electronicId);
	}
}
