/*
 * Runs an async action only when no earlier action started through the same instance is still in
 * progress; a call made while one is pending returns at once without invoking its action.
 */
namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Class to protect against double clicks when using WPF command bindings that do not prevent
    /// multiple triggers.
    /// https://stackoverflow.com/a/31529445
    /// </summary>
    internal class DoubleClickProtector
    {
        /// <summary>
        /// Guards each read and write of the in-progress flag.
        /// </summary>
        private readonly object _lock = new object();
        private bool _isHandlingClick;

        private bool IsHandlingClick
        {
            get 
            {
                lock (_lock)
                {
                    return _isHandlingClick;
                }
            }

            set
            {
                lock (_lock)
                {
                    _isHandlingClick = value;
                }
            }
        }

        internal async Task DoubleClickProtected(Func<Task> action)
        {
            if (IsHandlingClick)
            {
                return;
            }

            try
            {
                IsHandlingClick = true;

                await action.Invoke();
            }
            finally
            {
                // Clears the flag in finally, so an action that throws does not block later calls.
                IsHandlingClick = false;
            }

        }
    }
}
