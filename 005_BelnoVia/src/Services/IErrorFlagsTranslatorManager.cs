/*
 * Contract that turns a device error state into a message, keyed by the electronic type it belongs
 * to.
 */
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Services
{
    public interface IErrorFlagsTranslatorManager
    {
        string GetErrorMessage(ElectronicType electronicId, IDeviceErrorState error);
    }
}
