// Stand-in for a device module's controller resolver, which the stand-in modules of the device
// SDKs register: it makes one simulated controller per connected electronic and holds it under the
// electronic's id until it is let go. Written from the core's calls.
using System.Collections.Concurrent;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;

namespace GeneralModuleCore.Device
{
    public class SimulatedDeviceControllerResolver<TController> : IDeviceControllerResolver
        where TController : SimulatedDeviceController, new()
    {
        private readonly ConcurrentDictionary<EntityId, ISpecificDeviceController> _controllers =
            new ConcurrentDictionary<EntityId, ISpecificDeviceController>();

        public ISpecificDeviceController Resolve(ElectronicProperties electronicProperties, EntityId id, EConnectionType connectionType) =>
            _controllers[id] = new TController {ElectronicsType = electronicProperties};

        public ISpecificDeviceController Get(EntityId electronicId) =>
            _controllers.TryGetValue(electronicId, out var controller) ? controller : null;

        public void Unregister(EntityId electronicId) => _controllers.TryRemove(electronicId, out _);

        public void UnregisterAll() => _controllers.Clear();
    }
}
