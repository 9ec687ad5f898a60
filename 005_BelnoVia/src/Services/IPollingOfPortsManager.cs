/*
 * Port polling contract: an initializable manager that raises ErrorDetected with the item state
 * and error type.
 */
using System;
using EvmeVo.Dtos;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Services
{
    public interface IPollingOfPortsManager : IInitializationManager
    {
        event Action<ElectronicItemState, EDeviceErrorType> ErrorDetected;
    }
}
