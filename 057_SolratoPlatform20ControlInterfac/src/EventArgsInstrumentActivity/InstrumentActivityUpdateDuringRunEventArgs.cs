namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity
{
    /// <summary>
    /// Custom event arguments class for the update instrument activity event.
    /// </summary>
    public class InstrumentActivityUpdateDuringRunEventArgs : InstrumentActivityEventArgs
    {
        /// <summary>
        /// Adds the update reason to the activity passed to the base class.
        /// </summary>
        public InstrumentActivityUpdateReason Reason { get; private set; }
        public InstrumentActivityUpdateDuringRunEventArgs(IInstrumentActivity activity, InstrumentActivityUpdateReason reason) : base(activity)
        {
            Reason = reason;
        }
    }
}
