using System;


namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrument
{
    /// <summary>
    /// Custom event arguments class for the instrument service mode changed event.
    /// </summary>
    public class InstrumentServiceModeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Indicates if the service mode is enabled
        /// </summary>
        public bool ServiceModeEnabled { get; }

        /// <summary>
        /// Event argument for a service mode change
        /// </summary>
        /// <param name="enabled">New service mode state</param>
        public InstrumentServiceModeChangedEventArgs(bool enabled)
        {
            // Stores the new service mode state as given; the property can only be set here.
            ServiceModeEnabled = enabled;
        }
    }
}
