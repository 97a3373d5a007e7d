using System;
using System.Windows.Threading;

namespace Solrato.Platform20.Common.Threading
{
    /// <summary>
    /// A simple class that uses dispatcher invoke to invoke an action.
    /// </summary>
    public class DispatchSynchronousAction
    {
        private readonly Dispatcher _dispatcher;
        private readonly Action _action;

        /// <summary>
        /// Captures the dispatcher of the constructing thread. Calls to Execute from other threads
        /// marshal to it.
        /// </summary>
        public DispatchSynchronousAction(Action action)
        {
            _action = action;
            _dispatcher = Dispatcher.CurrentDispatcher;
        }

        public void Execute()
        {
            // Blocks the caller until the action has run on the captured dispatcher.
            _dispatcher.Invoke(DispatcherPriority.Background, _action);
        }
    }
}
