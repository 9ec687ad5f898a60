/*
 * Wraps a delegate that receives the command parameter, with an optional predicate. Without a
 * predicate the command is always executable. CanExecuteChanged fires only when
 * RaiseCanExecuteChanged is called.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace GeneralModuleUi.Mvvm{
    public class RelayDialogCommand : ICommand{
        private readonly Action<object> _execute;
        private readonly Func<bool> _canExecute;

        public RelayDialogCommand(Action<object> execute) : this(execute, null){ }

        public RelayDialogCommand(Action<object> execute, Func<bool> canExecute){
            // A null execute delegate throws at construction.
            _execute = execute ?? throw new ArgumentNullException("execute");
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter){
            return _canExecute?.Invoke() ?? true;
        }

        public void Execute(object parameter){
            _execute(parameter);
        }

        public void RaiseCanExecuteChanged(){
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
