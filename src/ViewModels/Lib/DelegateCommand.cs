/*
 * Wraps an Action and an optional predicate as an ICommand; neither the action nor the predicate
 * receives the command parameter.
 */
using System;
using System.Windows.Input;

namespace Fenroza.ViewModels.Lib
{
    public class DelegateCommand : ICommand
    {
        private Action _execute;
        private Func<bool> _canExecute;

        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate, the command is always executable.
            if (_canExecute == null)
                return true;

            return _canExecute();
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // Exceptions thrown synchronously by the action are swallowed, and a null action makes
            // Execute do nothing.
            try
            {
                if (_execute != null)
                    _execute();
            }
            catch (Exception) {}
        }

        /// <summary>
        /// This is the only place CanExecuteChanged is raised, so callers must invoke it after the
        /// predicate's inputs change.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, new EventArgs());
        }
    }
}
