/*
 * Wraps an action and an optional predicate as an ICommand, casting the command parameter to T
 * before calling either; change notification is handed to CommandManager.RequerySuggested rather
 * than tracked per command.
 */
using System;
using System.Windows.Input;

namespace BrabeLia.Scope.ScopeApp.Common.Commands
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute = null;
        private readonly Predicate<T> canExecute = null;

        public RelayCommand(Action<T> execute) : this(execute, null)
        { }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            // A null action is rejected here, so Execute never has to check it.
            if (execute == null)
                throw new ArgumentNullException("execute");
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public void RaiseCanExecuteChanged()
        {
            // Asks WPF to re-query every command, not only this one.
            CommandManager.InvalidateRequerySuggested();
        }
        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute((T)parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            this.execute((T)parameter);
        }
    }
}
