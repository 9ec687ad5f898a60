/*
 * Backs a dialog shown when a port does not respond. The user picks an action into CurrentOption,
 * and SelectCommand returns it as Result, while CloseCommand returns Reconnect whatever is picked.
 * OnViewExecutorChange is empty, so the model does not update the dialog.
 */
using System.Windows;
using System.Windows.Input;
using GeneralModuleUi.Mvvm;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Dto;
using BelnoVia.Redux.State;

namespace BelnoVia.Mvvm.ViewModel
{
    public class PortNotRespondingDialogViewModel : AbstractDialogViewModel<
            IPortNotRespondingViewExecutor,
            PortNotRespondingModel,
            ReduxState>,
        IReturnValueDialog<EPortUnreachableActions>
    {
        private EPortUnreachableActions _result;
        /// <summary>
        /// Bound to the option choice; it starts as Reconnect, so confirming without choosing
        /// returns Reconnect.
        /// </summary>
        private EPortUnreachableActions _currentOption;

        public string Name { get; set; }

        public string SerialNumber { get; set; }

        public string Type { get; set; }

        public ICommand SelectCommand { get; set; }

        public EPortUnreachableActions CurrentOption
        {
            get => _currentOption;
            set => SetProperty(ref _currentOption, value);
        }

        protected override void OnViewExecutorChange(PortNotRespondingModel model)
        {
        }

        private void SelectAction(Window window)
        {
            // Copies the option at the moment of confirming; later changes to CurrentOption do not
            // alter Result.
            _result = _currentOption;
            CloseDialog(window);
        }

        private void Reconnect(Window window)
        {
            _result = EPortUnreachableActions.Reconnect;
            CloseDialog(window);
        }

        public PortNotRespondingDialogViewModel()
        {
            _currentOption = EPortUnreachableActions.Reconnect;
            SelectCommand = new RelayDialogCommand(parameter =>
            {
                SelectAction(parameter as Window);
            });
            // Closing through CloseCommand counts as choosing Reconnect, rather than leaving
            // Result at the enum's default value.
            CloseCommand = new RelayDialogCommand(parameter =>
            {
                Reconnect(parameter as Window);
            });
        }

        public override string Title => Resources.Localization.Localization.PortNotResponding;

        public EPortUnreachableActions Result
        {
            get => _result;
            set => _result = value;
        }
    }
}
