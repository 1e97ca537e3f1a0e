using System;
using System.Windows.Input;

namespace Diag.Ui.Lib
{
    /// <summary>
    /// Adapts delegates to ICommand for WPF command bindings. CanExecute is true when no predicate
    /// was given. CanExecuteChanged forwards subscriptions to CommandManager.RequerySuggested, so
    /// WPF re-queries CanExecute on its own input and focus triggers instead of the command raising
    /// the event.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
            {
                // execute is required; canExecute may be null.
                throw new ArgumentNullException("execute");
            }

            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {            
            add 
            {                
                System.Windows.Input.CommandManager.RequerySuggested += value; 
            }
            remove 
            { 
                System.Windows.Input.CommandManager.RequerySuggested -= value; 
            }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
