using System;
using Solrato.Platform20.Control.Interfaces.Defines;


namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrument
{
    /// <summary>
    /// Custom event arguments class for the instrument state changed event.
    /// </summary>
    public class InstrumentStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Event argument for an instrument state change
        /// </summary>
        /// <param name="instrumentState">Instrument state to be reported</param>
        public InstrumentStateChangedEventArgs(InstrumentState instrumentState)
        {
            // Stores the instrument state as given; the property has no public setter, so it keeps
            // that value for the life of the object.
            State = instrumentState;
        }

        /// <summary>
        /// Current state of instrument that will be reported
        /// </summary>
        public InstrumentState State { get; private set; }
    }
}
