/*
 * Backs a single text-input dialog with confirm and cancel buttons that reports the entered name
 * through Result. Confirming validates the current Name and closes the window only when the name
 * is non-empty, storing it as the result. Cancelling clears the result before closing. Either way,
 * the window to close arrives as the command parameter.
 */
using System.Windows;
using System.Windows.Input;
using GeneralModuleUi.Mvvm;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Redux.State;
using BelnoVia.Resources.Localization;
using Localization = BelnoVia.Resources.Localization.Localization;

namespace BelnoVia.Mvvm.ViewModel
{
    public class DialogInputViewModel : AbstractDialogViewModel<IDialogInputViewExecutor, DialogInputModel, ReduxState>, IReturnValueDialog<string>
    {
        private string _result;
        public string Result => _result;

        public string Name { get; set; }
        public string Text { get; set; }
        public string ErrorMessage { get; set; }
        public string ConfirmationButton { get; set; }
        public string CancelButton { get; set; }

        /// <summary>
        /// Uses the localized Save and Cancel labels as the button texts.
        /// </summary>
        public DialogInputViewModel(string name, string header, string text) : 
            this(name, header, text, Localization.Save, Localization.Cancel)
        {
        }
        
        public DialogInputViewModel(string name, string header, string text, string confirmationButton, string cancelButton)
        {
            // The command parameter is cast with 'as', so anything that is not a Window reaches
            // the close methods as null. The name passed on is the current bound Name, not a value
            // captured at construction.
            YesCommand = new RelayDialogCommand((parameter) =>
            {
                CloseDialogWithResult(parameter as Window, Name);
            });

            NoCommand = new RelayDialogCommand((parameter) =>
            {
                CloseDialogWithoutResult(parameter as Window);
            });
            
            Name = name;
            Title = header;
            Text = text;
            ConfirmationButton = confirmationButton;
            CancelButton = cancelButton;
            ErrorMessage = string.Empty;
        }
        
        public void CloseDialogWithoutResult(Window dialog)
        {
            // A null result is what callers see after a cancel, whatever the name held.
            _result = null;
            base.CloseDialog(dialog);
        }

        /// <summary>
        /// If validation fails, the method returns before touching _result or the window, so the
        /// dialog stays open and the previous result is kept.
        /// </summary>
        public void CloseDialogWithResult(Window dialog, string name)
        {
            if (DisplayErrorMessage(name))
            {
                return;
            }
            _result = name;
            base.CloseDialog(dialog);
        }

        private bool DisplayErrorMessage(string name)
        {
            ErrorMessage = string.Empty;

            // Only the exact empty string is rejected; a name made of spaces passes. For example,
            // with Text "Name" the message becomes the CannotBeEmpty format applied to "Name",
            // followed by "!".
            if (name.Equals(string.Empty))
            {
                ErrorMessage = string.Format(Localization.CannotBeEmpty, Text) + "!";
                // ErrorMessage is a plain auto-property, so the view is told of the change
                // explicitly here.
                RaisePropertyChanged(nameof(ErrorMessage));
                return true;
            }

            return false;
        }
        
        protected override void OnViewExecutorChange(DialogInputModel model)
        {
        }

        /// <summary>
        /// Get-only, so the header can be set only in the constructor.
        /// </summary>
        public override string Title { get; }

        public ICommand YesCommand { get; set; }
        public ICommand NoCommand { get; set; }
    }
}
