using System;

namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrument
{
    /// <summary>
    /// Custom event arguments class for the buffer state changed event.
    /// </summary>
    public class BufferStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Current state of instrument that will be reported
        /// </summary>
        public BufferSelectorOption Option { get; }

        /// <summary>
        /// Selected buffer position
        /// </summary>
        public BufferPosition Position { get; }

        /// <summary>
        /// Selected buffer name (can be empty)
        /// </summary>
        public string BufferName { get; }

        /// <summary>
        /// Event argument for a buffer state change
        /// </summary>
        /// <param name="option">options for buffers</param>
        /// <param name="position">selected buffer position</param>
        /// <param name="name">Selected buffer name (can be empty)</param>
        public BufferStateChangedEventArgs(BufferSelectorOption option, BufferPosition position, string name)
        {
            Option = option;
            Position = position;
            // A null name becomes an empty string, so handlers never see null here. The option and
            // position are not checked against each other.
            BufferName = name ?? "";
        }
    }
}
