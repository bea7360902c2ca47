/*
 * Two ICommand types that views bind to. RelayCommand runs its action when an optional predicate
 * allows it, and WPF's CommandManager decides when to ask again. DelegateCommand<T> always allows
 * its action and passes it the parameter as T.
 */
using System;
using System.Windows.Input;

namespace ZenviTec.Helpers
{
    /// <summary>
    /// Command that runs an action with the view's CommandParameter when the predicate allows it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are attached to CommandManager.RequerySuggested, so WPF asks CanExecute
            // again on its own triggers, such as input or focus changes, without this class
            // raising anything.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate the command is always enabled.
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }

    /// <summary>
    /// Command that always runs its action with the CommandParameter as T.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;

        public DelegateCommand(Action<T> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            // CanExecute is always true, so there is nothing to signal; handlers are dropped and
            // never called.
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // A parameter that is not a T, such as null, reaches the action as default(T), e.g.
            // null for the string commands.
            execute(parameter is T value ? value : default(T));
        }
    }
}
