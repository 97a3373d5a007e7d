using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity
{
    /// <summary>
    /// Describes the root of a serialized Evaluation entity element.
    /// </summary>
    public class EvaluationEntityRoot : EntityRoot
    {
        /// <summary>
        /// The contained entity.
        /// </summary>
        public EvaluationEntity EvaluationEntity { get; set; }
    }
}
