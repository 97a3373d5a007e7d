/*
 * Carries one read-only flag telling event handlers whether aborting the current run is allowed.
 */
using System;

namespace Solrato.Platform20.Control.InteractiveRunBusiness
{
    public class AbortRunEnabledChangedEventArgs : EventArgs
    {
        public AbortRunEnabledChangedEventArgs(bool isAbortRunEnabled)
        {
            IsAbortRunEnabled = isAbortRunEnabled;
        }

        public bool IsAbortRunEnabled { get; }
    }
}
