/*
 * Contract for discovering and connecting electronics: port devices, ethernet devices and setups
 * are listed, one goes to a Connect overload, and the ElectronicItemState it returns is what
 * Disconnect and Reconnect take.
 */
using EvmeVo.Dtos;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading.Tasks;

namespace EvmeVo.Services
{
    public interface IElectronicsManager
    {
        DeviceDetailDto TryToConnect(IDevicePort devicePort);
        ElectronicItemState Connect(DeviceDetailDto device);
        ElectronicItemState Connect(EthernetDeviceDetailDto device);
        /// <summary>
        /// Besides the setup, this overload takes the ids of the electronics the setup requires.
        /// </summary>
        ElectronicItemState Connect(SetupDetailDto setup, List<EntityId> requiredElectronics);
        void Disconnect(ElectronicItemState electronic);

        ImmutableList<KeyValuePair<string, string>> GetProperties(EntityId electronicId, ElectronicType electronicType);

        bool Reconnect(ElectronicItemState device);

        ImmutableList<DeviceDetailDto> GetAvailablePorts();

        Task<ImmutableList<EthernetDeviceDetailDto>> GetAvailableEthernetDevices();

        /// <summary>
        /// Takes lists of the item types that GetAvailablePorts and GetAvailableEthernetDevices
        /// return, but as List rather than ImmutableList.
        /// </summary>
        Task<ImmutableList<SetupDetailDto>> GetAvailableSetups(
            List<DeviceDetailDto> comportDevices,
            List<EthernetDeviceDetailDto> ethernetDevices);

        ElectronicItemState Connect(OtherSetupDevice device);
    }
}
