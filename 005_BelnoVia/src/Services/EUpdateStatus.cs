/*
 * Outcome codes for a firmware update, covering success, a missing DFU device and file path
 * problems.
 */
namespace BelnoVia.Services
{
    public enum EUpdateStatus
    {
        UpdateError,
        NoDfuDevice,
        UpdateSuccess,
        FileNotExistError,
        FilePathMissingError
    }
}
