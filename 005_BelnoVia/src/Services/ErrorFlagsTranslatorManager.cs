/*
 * Maps a device error code to its message. It resolves every IDeviceError registered for the
 * electronic type and picks the one with the same code. An unmatched code gets the localized
 * unknown-error text.
 */
using System.Linq;
using EvmeVo.Services;
using OptoProductModuleApi.Dtos;
using BelnoVia.Resources.Localization;
using Unity;

namespace BelnoVia.Services
{
    /// <summary>
    /// Manager for translating error flags into the approriate error message.
    /// </summary>
    public class ErrorFlagsTranslatorManager : IErrorFlagsTranslatorManager
    {
        private IPlatformContextResolver _contextResolver;

        [Dependency]
        public IPlatformContextResolver ContextResolver { set => _contextResolver = value; }

        public string GetErrorMessage(ElectronicType electronicId, IDeviceErrorState error)
        {
            var errorList = _contextResolver.ResolveAll<IDeviceError>(electronicId).ToList();

            // SingleOrDefault throws if two registrations share a code.
            var foundError = errorList.SingleOrDefault(deviceError => error.Code == deviceError.Code);

            return foundError?.ErrorMessage ?? Localization.DeviceError_UnknownError;
        }
    }
}
