namespace Solrato.Platform20.Control.ViewModels
{
    /// <summary>
    /// the state of the LogScan background thread
    /// </summary>
    public enum TraceState
    {
        /// <summary>
        /// The LogScan thread moves from NotStarted through Running or Background to Done.
        /// </summary>
        NotStarted,
        Running,
        Background,
        Done
    }
}
