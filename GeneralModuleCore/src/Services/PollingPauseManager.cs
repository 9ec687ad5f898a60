using System.Collections.Concurrent;
using OptoProductModuleApi.Dtos;

namespace GeneralModuleCore.Services
{
    public class PollingPauseManager : IPollingPauseManager
    {
        /// <summary>
        /// Only the presence of a key means paused, and the bool is never read. Repeating a pause
        /// or a restart changes nothing.
        /// </summary>
        private readonly ConcurrentDictionary<EntityId, bool> _paused = new ConcurrentDictionary<EntityId, bool>();

        public void PausePolling(EntityId electronicId)
        {
            _paused[electronicId] = true;
        }

        public void RestartPolling(EntityId electronicId)
        {
            _paused.TryRemove(electronicId, out _);
        }

        public bool IsPollingPaused(EntityId electronicId)
        {
            return _paused.ContainsKey(electronicId);
        }
    }
}
