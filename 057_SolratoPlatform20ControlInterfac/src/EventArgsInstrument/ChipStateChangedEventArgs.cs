using System;
using Solrato.Platform20.Control.Interfaces.Defines;



namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrument
{
    /// <summary>
    /// Custom event arguments class for the chip and cartridge state changed event.
    /// </summary>
    public class ChipStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Event argument for a chip and cartridge state change
        /// </summary>
        /// <param name="chipState">Chip and cartridge state to be reported</param>
        public ChipStateChangedEventArgs(ChipState chipState)
        {
            // Stores the chip and cartridge state as given; the property has no public setter, so
            // it keeps that value for the life of the object.
            State = chipState;
        }

        /// <summary>
        /// Current state of instrument that will be reported
        /// </summary>
        public ChipState State { get; private set; }
    }
}
