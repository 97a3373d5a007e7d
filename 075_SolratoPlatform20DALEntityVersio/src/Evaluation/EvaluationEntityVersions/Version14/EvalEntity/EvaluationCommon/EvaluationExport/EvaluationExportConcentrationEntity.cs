namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// Concentration export item, which can also include the fitted parameters.
    /// </summary>
    public class EvaluationExportConcentrationEntity : EvaluationExportEvaluationItemBaseEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether parameters are included.
        /// </summary>
        /// <value>
        ///   <c>true</c> if parameters are included; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeParameters { get; set; }
    }
}
