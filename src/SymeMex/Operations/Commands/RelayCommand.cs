/*
 * Wraps a delegate as a WPF command: Execute passes the parameter straight to the action, and
 * CanExecute is true when no predicate was given.
 */
using System;
using System.Windows.Input;

namespace SymeMex.Operations.Commands
{
    /// <summary>
    /// A command that runs the given action when the predicate, if any, allows it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        readonly Action<object> execute;
        readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Handlers join CommandManager.RequerySuggested, so WPF re-asks CanExecute on its own
        /// requery cues instead of this command raising the event.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
