using System;


namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity
{
    /// <summary>
    /// Event Arguments class for InstrumentActivityStartedEventHandler
    /// </summary>
    public class InstrumentActivityStartedEventArgs : EventArgs
    {
        /// <summary>
        /// Reference to the activity that will run next.
        /// </summary>
        public IInstrumentActivity Activity { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="activity">Reference to the activity that will run next.</param>
        public InstrumentActivityStartedEventArgs(IInstrumentActivity activity)
        {
            // Stores the activity that will run next, without a null check.
            Activity = activity;
        }
    }
}
