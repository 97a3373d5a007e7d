/*
 * Adapts two delegates to ICommand. CanExecute and Execute pass the parameter through unchanged.
 * Bound controls see a new CanExecute result only after a call to RaiseCanExecuteChanged.
 */
using System;
using System.Windows.Input;

namespace Solrato.Platform20.Common.Commands
{
    /// <summary>
    /// ICommand over two delegates; CanExecuteChanged is raised only by RaiseCanExecuteChanged.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly Action<object> _executeMethod;
        private readonly Func<object, bool> _canExecuteMethod;

        protected DelegateCommandBase(Action<object> executeMethod, Func<object, bool> canExecuteMethod)
        {
            // Rejecting null here means CanExecute and Execute can call the delegates without
            // checks.
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            // The ?. reads the event once, so having no subscribers is a no-op. Handlers run on
            // the calling thread.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool CanExecute(object parameter)
        {
            return _canExecuteMethod(parameter);
        }

        public void Execute(object parameter)
        {
            _executeMethod(parameter);
        }
    }
}
