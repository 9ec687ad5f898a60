/*
 * Lets the device error dialog list and clear the errors of one electronic item. Both public
 * methods find the live device controller the same way: they resolve an IDeviceControllerResolver
 * for the item's type and ask it for the item's id. Listing maps the device's errors through the
 * injected translator into display texts. Clearing resets the flags on the device and then
 * dispatches a Redux action so the stored error state follows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.Selectors;
using BelnoVia.Redux.State;
using EvmeVo.Services;
using Unity;
using BelnoVia.Redux.Actions;
using BelnoVia.Services;
using EvmeVo.Dtos;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Mvvm.ViewExecutors {
    public class DialogDeviceErrorViewExecutor : AbstractViewExecutor<IDialogDeviceErrorSelector, DialogDeviceErrorModel, ReduxState>, IDialogDeviceErrorViewExecutor {

        protected IPlatformContextResolver ContextResolver;

        private IErrorFlagsTranslatorManager _errorFlagsTranslatorManager;

        /// <summary>
        /// The Unity container fills these setter-only properties through the Dependency attribute,
        /// and both must be set before any method below runs.
        /// </summary>
        [Dependency]
        public IPlatformContextResolver PlatformContextResolver {
            set { ContextResolver = value; }
        }

        [Dependency]
        public IErrorFlagsTranslatorManager ErrorFlagsTranslatorManager {
            set { _errorFlagsTranslatorManager = value; }
        }

        public List<DeviceError> GetErrorList(ElectronicItemState electronic) {
            var device = ContextResolver.Resolve<IDeviceControllerResolver>(electronic.Properties.Type).Get(electronic.Id);
            // Each error or warning from the device becomes a DeviceError whose text comes from
            // the translator for this electronic type; the original error type is kept.
            return device.GetDeviceErrorsAndWarnings().Select(error => CreateDeviceError(error, electronic.Properties.Type)).ToList();
        }

        private DeviceError CreateDeviceError(IDeviceErrorState error, ElectronicType electronicType) {
            return new DeviceError(_errorFlagsTranslatorManager.GetErrorMessage(electronicType, error), error.ErrorType);
        }

        public void ClearErrorFlags(ElectronicItemState electronic) {
            var device = ContextResolver.Resolve<IDeviceControllerResolver>(electronic.Properties.Type).Get(electronic.Id);
            // The device is reset first, and only then is the stored error changed to
            // EDeviceErrorType.None, so the state is not cleared ahead of the reset request.
            device.ResetErrorFlags();
            Dispatch(new ChangeElectronicError(electronic.Id, EDeviceErrorType.None));
        }

        event Action<DialogDeviceErrorModel> IViewExecutor<DialogDeviceErrorModel>.OnModelChange {
            add { base.OnModelChange += value; }
            remove { base.OnModelChange -= value; }
        }

        DialogDeviceErrorModel IViewExecutor<DialogDeviceErrorModel>.Model => base.Model;

        void IViewExecutor<DialogDeviceErrorModel>.Unregister() {
            base.Unregister();
        }
    }

    public class DeviceError {

        public DeviceError(string errorText, EDeviceErrorType errorType) {
            ErrorText = errorText;
            ErrorType = errorType;
        }

        public string ErrorText { get; set; }

        public EDeviceErrorType ErrorType { get; set; }
    }
}
