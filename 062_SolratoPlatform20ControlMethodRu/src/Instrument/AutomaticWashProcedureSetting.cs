namespace Solrato.Platform20.Control.MethodRun.Instrument
{
    /// <summary>
    /// Structure to hold the automatic wash procedure related setting
    /// </summary>
    public class AutomaticWashProcedureSetting
    {
        /// <summary>
        /// The wash procedure it applies to
        /// </summary>
        public WashProcedureId WashProcedureId { get; private set; }

        /// <summary>
        /// Is it enabled
        /// </summary>
        public bool Enabled { get; private set; }

        /// <summary>
        /// The sequence name. If it is null it will use the default
        /// </summary>
        public string CustomSequence { get; private set; }
        /// <summary>
        /// Constructor with no explicit sequence name
        /// </summary>
        public AutomaticWashProcedureSetting(WashProcedureId id, bool enabled)
        {
            WashProcedureId = id;
            Enabled = enabled;
            CustomSequence = null;
        }

        /// <summary>
        /// A null or whitespace customSequence behaves like the default.
        /// </summary>
        public AutomaticWashProcedureSetting(WashProcedureId id, bool enabled, string customSequence)
        {
            WashProcedureId = id;
            Enabled = enabled;
            CustomSequence = customSequence;
        }
    }
}
