using System;

namespace Solrato.Platform20.Common.Threading
{
    /// <summary>
    /// A class that wraps an action instance and allows only one invokation of the action at once. 
    /// Invokations during invokation does nothing.
    /// </summary>
    public sealed class SingleInvokeAction
    {
        private bool _isRunning;

        /// <summary>
        /// Guards against reentrant calls on the same thread, for example an action that triggers
        /// itself.
        /// </summary>
        public SingleInvokeAction(Action action)
        {
            Action = action ?? throw new ArgumentNullException(nameof(action));
        }

        private Action Action { get; }

        /// <summary>
        /// Invokes the action associated with single invoke action.
        /// </summary>
        /// <returns>True if the action was invoked, otherwise false.</returns>
        public bool Invoke()
        {
            // The plain flag makes this suitable only for single-threaded reentrancy, not for
            // concurrent threads.
            if (_isRunning)
            {
                return false;
            }

            _isRunning = true;
            try
            {
                Action();
                return true;
            }
            finally
            {
                // Reset in finally, so an exception from the action does not leave it blocked for
                // good.
                _isRunning = false;
            }
        }
    }
}
