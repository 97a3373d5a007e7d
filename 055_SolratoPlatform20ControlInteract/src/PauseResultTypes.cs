/*
 * Outcomes of a wait, plus handler signatures for pause toggles and for per-command queue state
 * changes.
 */
using System;

namespace Solrato.Platform20.Control.InteractiveRunBusiness
{
    public enum WaitResult
    {
        Success,
        TimedOut,
        Cancelled
    }

    public delegate void PauseStateChangedEventHandler(bool isPaused);
    public delegate void QueueStateChangedEventHandler(Guid commandId, CommandQueueState newState);
}
