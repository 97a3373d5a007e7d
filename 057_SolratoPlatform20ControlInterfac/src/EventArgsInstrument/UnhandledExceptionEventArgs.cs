using System;


namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrument
{
    /// <summary>
    /// Custom event arguments class for the unhandled exception event.
    /// </summary>
    public class UnhandledExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// Event argument for an unhandled Exception from protocol; One of the following protocols can give this:
        /// AnalysisUnit, Autosampler, ChipStatus, SampleHotel, Standby, Temperature
        /// </summary>
        /// <param name="unhandledException">Unhandled exception which terminated the protocol</param>
        public UnhandledExceptionEventArgs(Exception unhandledException)
        {
            // The exception is stored as given and may be null; handlers should check before using
            // it.
            UnhandledException = unhandledException;
        }

        /// <summary>
        /// Reference to the unhandled exception.
        /// </summary>
        public Exception UnhandledException { get; private set; }
    }
}
