using System;

namespace Solrato.Platform20.Common.Threading
{
    /// <summary>
    /// A simple class that can invoke an action paused and thereby ignore any action invokations during the pausing.
    /// </summary>
    public class PausedAction
    {
        private readonly Action _action;
        private bool _isPaused;

        /// <summary>
        /// The wrapped action is skipped by InvokeIfNotPaused while InvokePaused is running, and
        /// then runs once afterwards.
        /// </summary>
        public PausedAction(Action action)
        {
            _action = action;
        }

        /// <summary>
        /// The wrapped action runs once in the finally block, even if the given action throws. The
        /// flag is not thread-safe, so use a single thread.
        /// </summary>
        public void InvokePaused(Action action)
        {
            _isPaused = true;
            try
            {
                action();
            }
            finally
            {
                _isPaused = false;
                _action();
            }
        }

        public void InvokeIfNotPaused()
        {
            if (!_isPaused)
            {
                _action();
            }
        }
    }
}
