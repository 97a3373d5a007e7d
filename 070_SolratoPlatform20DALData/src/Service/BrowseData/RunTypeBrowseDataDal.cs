namespace Solrato.Platform20.DAL.Data.Service.BrowseData
{
    /// <summary>
    /// Run types repositories
    /// </summary>
    public enum RunTypeBrowseDataDal
    {
        /// <summary>
        /// analysis run
        /// </summary>
        AnalysisRun,

        /// <summary>
        /// regulated run
        /// </summary>
        RegulatedRun,

        /// <summary>
        /// maintenance run
        /// </summary>
        MaintenanceRun,

        /// <summary>
        /// service run
        /// </summary>
        ServiceRun,

        /// <summary>
        /// immobilization run
        /// </summary>
        ImmobilizationRun
    }
}
