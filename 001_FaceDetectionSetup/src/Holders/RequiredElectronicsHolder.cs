/*
 * Stores the latest list of required electronics ids. Each store replaces the previous list by
 * reference, and reading before any store returns null.
 */
using System.Collections.Generic;
using GeneralModuleUi.Holders;
using OptoProductModuleApi.Dtos;

namespace FaceDetectionSetup.Holders
{
    public class RequiredElectronicsHolder : IRequiredElectronicsHolder
    {
        private List<EntityId> _requiredElectronicsIds;

        public void StoreRequiredElectronics(List<EntityId> requiredElectronicsIds)
        {
            _requiredElectronicsIds = requiredElectronicsIds;
        }

        public List<EntityId> GetRequiredElectronics()
        {
            return _requiredElectronicsIds;
        }
    }
}
