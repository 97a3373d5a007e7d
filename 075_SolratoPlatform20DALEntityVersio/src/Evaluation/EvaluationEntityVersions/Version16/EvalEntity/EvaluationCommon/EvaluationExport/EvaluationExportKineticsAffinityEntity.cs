namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings;

    /// <summary>
    /// Model for an evaluation export kinetics affinity.
    /// </summary>
    public class EvaluationExportKineticsAffinityEntity : EvaluationExportEvaluationItemBaseEntity
    {
        /// <summary>
        ///  Gets or sets a value indicating whether to include a on off rate map.
        /// </summary>
        public bool IncludeOnOffRateMap { get; set; }
        
        /// <summary>
        /// Gets or sets the kinetics affinity purpose.
        /// </summary>
        public KineticsAffinityPurposeDal Purpose { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether to include rejected curves and/or series
        /// </summary>
        public bool IncludeRejectedSeries { get; set; }
    }
}
