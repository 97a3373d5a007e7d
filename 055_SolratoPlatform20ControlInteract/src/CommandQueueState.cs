/*
 * Holds a CommandState as a volatile int so it can be read from any thread and changed atomically.
 * A change happens only when the current value still equals the expected one.
 */
using System.Threading;

namespace Solrato.Platform20.Control.InteractiveRunBusiness
{
    public sealed class CommandQueueState
    {
        private volatile int _state;

        public CommandQueueState(CommandState state)
        {
            _state = AsInteger(state);
        }

        public CommandState CurrentState => AsState(_state);
        private static int AsInteger(CommandState state) => (int) state;
        private static CommandState AsState(int state) => (CommandState) state;

        /// <summary>
        /// CompareExchange returns the value it found, so equality with from means the swap took
        /// place.
        /// </summary>
        internal bool TryChangeState(CommandState from, CommandState to) =>
            CompareExchangeAndGet(from, to) == from;

        private CommandState CompareExchangeAndGet(CommandState from, CommandState to) =>
            AsState(
                Interlocked.CompareExchange(ref _state, AsInteger(to), AsInteger(from))
            );
    }
}
