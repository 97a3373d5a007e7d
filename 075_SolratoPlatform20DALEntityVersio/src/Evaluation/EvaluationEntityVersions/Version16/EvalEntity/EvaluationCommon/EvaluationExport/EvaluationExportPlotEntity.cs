namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// Model for an evaluation export plot.
    /// </summary>
    public class EvaluationExportPlotEntity : EvaluationExportEvaluationItemBaseEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether include adjustments (that reference line adjustments) should be exported.
        /// </summary>
        public bool IncludeAdjustments { get; set; }
    }
}
