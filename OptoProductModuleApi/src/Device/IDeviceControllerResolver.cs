using OptoProductModuleApi.Dtos;

namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// A module's controllers of the electronics connected to it, by electronic id.
    /// </summary>
    public interface IDeviceControllerResolver
    {
        /// <summary>Builds the controller of a connected electronic and keeps it under its id.</summary>
        ISpecificDeviceController Resolve(ElectronicProperties electronicProperties, EntityId id, EConnectionType connectionType);

        ISpecificDeviceController Get(EntityId electronicId);

        void Unregister(EntityId electronicId);

        void UnregisterAll();
    }
}
