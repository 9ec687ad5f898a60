using System.Collections.Generic;
using OptoProductModuleApi.Dtos;

namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// A setup module's controller of a setup, built from the controllers of its electronics.
    /// </summary>
    public interface ISetupControllerResolver
    {
        void Resolve(EntityId setupId, ElectronicProperties selectedElectronicType,
            List<EntityId> requiredElectronicsIds, params ISpecificDeviceController[] controllerList);

        void Unregister(EntityId electronicId);
    }
}
