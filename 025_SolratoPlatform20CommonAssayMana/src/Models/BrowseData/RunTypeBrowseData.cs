namespace Solrato.Platform20.Common.AssayManagement.Models.BrowseData
{
    /// <summary>
    /// Describes if a run is a regulated run, an analysis run, a service run, maintenance run or an immobilization run.
    /// </summary>
    public enum RunTypeBrowseData
    {
        /// <summary>
        /// A analysis run
        /// </summary>
        AnalysisRun,
        /// <summary>
        /// A regulated run
        /// </summary>
        RegulatedRun,
        /// <summary>
        /// A run for a maintenance procedure
        /// </summary>
        MaintenanceRun,
        /// <summary>
        /// A run for a service procedure
        /// </summary>
        ServiceRun,
        /// <summary>
        /// A run for the procedures immobilize, prime, fluid replacement
        /// </summary>
        ImmobilizationRun
    }
}
