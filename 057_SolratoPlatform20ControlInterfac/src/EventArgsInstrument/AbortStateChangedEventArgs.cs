using System;
using Solrato.Platform20.Control.Interfaces.Defines;


namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrument
{
    /// <summary>
    /// Custom event arguments class for the abort state changed event.
    /// </summary>
    public class AbortStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Event argument for a abort state change
        /// </summary>
        /// <param name="abortState">Abort state to be reported</param>
        public AbortStateChangedEventArgs(AbortState abortState)
        {
            // Stores the abort state as given; the property has no public setter, so it keeps that
            // value for the life of the object.
            State = abortState;
        }

        /// <summary>
        /// Current state of instrument that will be reported
        /// </summary>
        public AbortState State { get; private set; }
    }
}
