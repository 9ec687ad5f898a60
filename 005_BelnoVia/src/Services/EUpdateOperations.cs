/*
 * Names the three operations of the firmware update service: update, leave DFU mode, and list DFU
 * devices.
 */
namespace BelnoVia.Services
{
    public enum EUpdateOperations
    {
        UpdateFirmware,
        GetBackFromDfu,
        GetDfuDevices
    }
}
