using System.Collections.Generic;
using OptoProductModuleApi.Dtos;

namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// A setup module's builder of its setup controller: it gets the setup's connected device
    /// controllers and keeps the controller it builds from them under the setup id.
    /// </summary>
    public interface ISetupControllerResolver
    {
        void Resolve(EntityId setupId, ElectronicProperties type, List<EntityId> requiredElectronicsIds, params ISpecificDeviceController[] controllerList);

        void Unregister(EntityId electronicId);
    }
}
