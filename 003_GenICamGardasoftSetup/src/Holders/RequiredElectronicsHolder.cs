/*
 * Holds, in memory, the last list of required electronics ids passed in.
 */
using System.Collections.Generic;
using GeneralModuleUi.Holders;
using OptoProductModuleApi.Dtos;

namespace GenICamGardasoftSetup.Holders
{
    public class RequiredElectronicsHolder : IRequiredElectronicsHolder
    {
        private List<EntityId> _requiredElectronicsIds;

        public void StoreRequiredElectronics(List<EntityId> requiredElectronicsIds)
        {
            // Keeps the caller's list reference, not a copy; before any store,
            // GetRequiredElectronics returns null.
            _requiredElectronicsIds = requiredElectronicsIds;
        }

        public List<EntityId> GetRequiredElectronics()
        {
            return _requiredElectronicsIds;
        }
    }
}
