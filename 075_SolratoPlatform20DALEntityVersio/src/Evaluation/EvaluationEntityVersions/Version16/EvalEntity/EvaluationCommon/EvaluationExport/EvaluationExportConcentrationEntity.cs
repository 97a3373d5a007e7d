namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// Model for a evaluation export concentration.
    /// </summary>
    public class EvaluationExportConcentrationEntity : EvaluationExportEvaluationItemBaseEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether include parameters should be exported.
        /// Only relevant for expression related contents.
        /// </summary>
        public bool IncludeParameters { get; set; }
    }
}
