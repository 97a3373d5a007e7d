using System;


namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity
{
    /// <summary>
    /// Custom event arguments class for run ready event for instruments
    /// </summary>
    public class InstrumentActivityReadyEventArgs : EventArgs
    {
        /// <summary>
        /// The current activity instance that is ready
        /// </summary>
        public IInstrumentActivity Activity { get; private set; }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="activity">Reference to activity</param>
        public InstrumentActivityReadyEventArgs(IInstrumentActivity activity)
        {
            // Stores the activity as given, without a null check.
            Activity = activity;
        }
    }
}
