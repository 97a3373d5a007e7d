using System;
using System.Windows.Threading;

namespace Solrato.Platform20.Common.Threading
{
    /// <summary>
    /// A simple class that uses dispatcher begin invoke to invoke an action.
    /// </summary>
    public class DispatchAsynchronousAction
    {
        private readonly Dispatcher _dispatcher;
        private readonly Action _action;

        /// <summary>
        /// Captures the dispatcher of the constructing thread, so construct this on the thread
        /// whose dispatcher should run the action.
        /// </summary>
        public DispatchAsynchronousAction(Action action)
        {
            _action = action;
            _dispatcher = Dispatcher.CurrentDispatcher;
        }

        public void Execute()
        {
            // Queues the action at Background priority and returns immediately, without waiting
            // for it to run.
            _dispatcher.BeginInvoke(DispatcherPriority.Background, _action);
        }
    }
}
