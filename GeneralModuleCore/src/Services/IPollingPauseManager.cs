using OptoProductModuleApi.Dtos;

namespace GeneralModuleCore.Services
{
    /// <summary>
    /// Pauses the polling of an electronic while a long device operation owns its connection.
    /// </summary>
    public interface IPollingPauseManager
    {
        void PausePolling(EntityId electronicId);

        void RestartPolling(EntityId electronicId);

        bool IsPollingPaused(EntityId electronicId);
    }
}
