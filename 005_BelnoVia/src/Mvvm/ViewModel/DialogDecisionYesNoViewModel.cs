/*
 * Backs a yes/no confirmation dialog. Each button's command records true or false in Result and
 * then closes the window passed as the command parameter, so Result holds the choice once the
 * dialog has closed. The model is ignored, since OnViewExecutorChange is empty.
 */
using System.Windows;
using System.Windows.Input;
using GeneralModuleUi.Mvvm;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Redux.State;

namespace BelnoVia.Mvvm.ViewModel
{
    public class DialogDecisionYesNoViewModel : AbstractDialogViewModel<IDialogDecisionYesNoViewExecutor,
        DialogDecisionYesNoModel, ReduxState>,
        IReturnValueDialog<bool>
    {
        /// <summary>
        /// Stays false unless YesCommand runs.
        /// </summary>
        private bool _result;

        public DialogDecisionYesNoViewModel()
        {
            YesCommand = new RelayDialogCommand(parameter =>
            {
                // A parameter that is not a Window reaches CloseDialog as null.
                CloseDialogYes(parameter as Window);
            });
            NoCommand = new RelayDialogCommand(parameter =>
            {
                CloseDialogNo(parameter as Window);
            });
        }

        private void CloseDialogYes(Window dialog)
        {
            // Set before closing, so Result already holds the choice by the time CloseDialog runs.
            _result = true;
            CloseDialog(dialog);
        }

        private void CloseDialogNo(Window dialog)
        {
            _result = false;
            CloseDialog(dialog);
        }

        public string Text { get; set; }
        public ICommand YesCommand { get; set; }
        public ICommand NoCommand { get; set; }
        public string SerialNumber { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }

        protected override void OnViewExecutorChange(DialogDecisionYesNoModel model)
        {
        }

        /// <summary>
        /// The title is the disconnect text for the electronic named, whatever Text holds.
        /// </summary>
        public override string Title => string.Format(Resources.Localization.Localization.DisconnectElectronic, Name);

        public bool Result
        {
            get => _result;
            set => _result = value;
        }
    }
}
