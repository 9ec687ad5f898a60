using System.Collections.Generic;
using System.Windows.Input;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Redux.State;
using BelnoVia.Resources.Localization;
using EvmeVo.Dtos;
using Prism.Commands;

namespace BelnoVia.Mvvm.ViewModel
{
    /// <summary>
    /// The errors and warnings an electronic reports, which the user can clear.
    /// </summary>
    public class DialogDeviceErrorViewModel : AbstractDialogViewModel<IDialogDeviceErrorViewExecutor, DialogDeviceErrorModel, ReduxState>
    {
        private List<DeviceError> _errors;

        public DialogDeviceErrorViewModel()
        {
            // The list is read again after clearing, so the dialog shows what the device still
            // reports.
            ClearErrorFlagsCommand = new DelegateCommand(() =>
            {
                ViewExecutor.ClearErrorFlags(ElectronicItemState);
                Errors = ViewExecutor.GetErrorList(ElectronicItemState);
            });
        }

        public override string Title => Localization.ErrorStatus;

        /// <summary>
        /// Must be set before the dialog opens, because OnDialogOpen reads the errors for it.
        /// </summary>
        public ElectronicItemState ElectronicItemState { get; set; }

        public ICommand ClearErrorFlagsCommand { get; }

        public List<DeviceError> Errors
        {
            get => _errors;
            set => SetProperty(ref _errors, value);
        }

        public override void OnDialogOpen()
        {
            Errors = ViewExecutor.GetErrorList(ElectronicItemState);
        }

        /// <summary>
        /// Empty: errors come from GetErrorList, not from the store's model.
        /// </summary>
        protected override void OnViewExecutorChange(DialogDeviceErrorModel model)
        {
        }
    }
}
