namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity
{
    using Solrato.Platform20.DAL.Entity.Version.Common;

    /// <summary>
    /// Represents the entire evaluationItem document.
    /// </summary>
    public class EvaluationEntityRoot : EntityRoot
    {
        /// <summary>
        ///   Gets or sets the evaluation item entity.
        /// </summary>
        public EvaluationEntity EvaluationEntity { get; set; }
    }
}
