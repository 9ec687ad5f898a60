using OptoProductModuleApi.Dtos;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Sets the error state shown for an electronic.
    /// </summary>
    public class ChangeElectronicError : IAction
    {
        public ChangeElectronicError(EntityId electronicId, EDeviceErrorType errorType)
        {
            ElectronicId = electronicId;
            ErrorType = errorType;
        }

        public EntityId ElectronicId { get; }

        public EDeviceErrorType ErrorType { get; }
    }
}
