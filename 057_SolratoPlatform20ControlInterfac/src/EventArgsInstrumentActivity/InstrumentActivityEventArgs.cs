using System;



namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity
{
    /// <summary>
    /// Custom event arguments class for the create activity event.
    /// </summary>
    public class InstrumentActivityEventArgs : EventArgs
    {
        /// <summary>
        /// Reference to the created activity
        /// </summary>
        public IInstrumentActivity Activity { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="activity">Reference to activity</param>
        public InstrumentActivityEventArgs(IInstrumentActivity activity)
        {
            // Stores the activity reference without a null check; the same activity object is
            // shared with every subscriber.
            Activity = activity;
        }
    }
}
