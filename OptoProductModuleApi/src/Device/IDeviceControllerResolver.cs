using OptoProductModuleApi.Dtos;

namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// Connects the controllers of one kind of electronic and keeps them by the electronic's id.
    /// </summary>
    public interface IDeviceControllerResolver
    {
        ISpecificDeviceController Resolve(ElectronicProperties electronicProperties, EntityId id, EConnectionType connectionType);

        ISpecificDeviceController Get(EntityId electronicId);

        void UnregisterAll();

        void Unregister(EntityId electronicId);
    }
}
