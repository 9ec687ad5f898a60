/*
 * Contract to store a list of required electronic ids and read it back later.
 */
using System.Collections.Generic;
using OptoProductModuleApi.Dtos;

namespace GeneralModuleUi.Holders {
    public interface IRequiredElectronicsHolder {
        void StoreRequiredElectronics(List<EntityId> requiredElectronicsIds);

        List<EntityId> GetRequiredElectronics();
    }
}
