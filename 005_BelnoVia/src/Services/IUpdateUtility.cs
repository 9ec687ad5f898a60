/*
 * Firmware update contract: find and check the update file, update a device, move devices in and
 * out of DFU or update mode, and report supported electronics.
 */
using System.Collections.Generic;
using BelnoVia.Dto;
using OptoProductModuleApi;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Services
{
    public interface IUpdateUtility
    {
        string GetUpdateFilePath();

        /// <summary>
        /// Both id and device default to null, so a caller may address the target by EntityId or by
        /// DfuDevice; the outcome comes back as an EUpdateStatus code.
        /// </summary>
        EUpdateStatus UpdateFirmware(string path, EntityId id = null, DfuDevice device = null);

        IEnumerable<DfuDevice> GetDfuDevices();

        bool CheckIfFileExists(string path);

        bool GetDeviceFromDfuMode(DfuDevice device);

        /// <summary>
        /// Overloaded so the electronic can be given either as an EntityId or as a type string.
        /// </summary>
        bool IsSupportedRequiredUpdateManager(EntityId electronicId);

        bool IsSupportedRequiredUpdateManager(string electronicType);

        bool SwitchDeviceToFwUpdateMode(ISpecificDeviceController controller);

        bool PostUpdate(ISpecificDeviceController controller);

        List<string> GetSupportedElectronic();
    }
}
