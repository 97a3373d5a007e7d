namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Enumerates the search result item types.
    /// </summary>
    internal enum SearchResultItemType
    {
        /// <summary>
        /// Analysis method type.
        /// </summary>
        AnalysisMethod = 0,

        /// <summary>
        /// Evaluation type.
        /// </summary>
        Evaluation = 1,

        /// <summary>
        /// Evaluation method type.
        /// </summary>
        EvaluationMethod = 2,

        /// <summary>
        /// Immobilization method type.
        /// </summary>
        ImmobilizationMethod = 3,

        /// <summary>
        /// Maintenance run type.
        /// </summary>
        MaintenanceRun = 4,

        /// <summary>
        /// Mdl type.
        /// </summary>
        Mdl = 5,

        /// <summary>
        /// Regulated evaluation type.
        /// </summary>
        RegulatedEvaluation = 6,

        /// <summary>
        /// Regulated run type.
        /// </summary>
        RegulatedRun = 7,

        /// <summary>
        /// Analysis run type.
        /// </summary>
        AnalysisRun = 8,

        /// <summary>
        /// Service run type.
        /// </summary>
        ServiceRun = 9,

        /// <summary>
        /// Immobilization run type.
        /// </summary>
        ImmobilizationRun = 10
    }
}
