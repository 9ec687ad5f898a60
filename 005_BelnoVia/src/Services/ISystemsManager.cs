/*
 * Contract for device system lookup: list systems for an electronic and product type, or fetch one
 * system UI by id.
 */
using System.Collections.Generic;
using GeneralModuleUi.Device;
using BelnoVia.Systems.UiDeviceSystems;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Services
{
    public interface ISystemsManager
    {
        IList<IUiDeviceSystem> GetAvailableSystemsList(ElectronicType electronicsId, ProductType productId);

        /// <summary>
        /// Device system UIs are keyed by electronic type plus system id, while platform system UIs
        /// need only the id.
        /// </summary>
        IUiDeviceSystem GetSystemUi(ElectronicType id, long systemId);

        IUiPlatformSystem GetPlatformSystemUi(long systemId);
    }
}
