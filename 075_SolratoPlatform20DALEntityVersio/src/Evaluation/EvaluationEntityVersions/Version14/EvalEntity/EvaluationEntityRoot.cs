/*
 * Top-level wrapper that adds a single EvaluationEntity to whatever EntityRoot already carries.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity
{
    using Solrato.Platform20.DAL.Entity.Version.Common;

    public class EvaluationEntityRoot : EntityRoot
    {
        public EvaluationEntity EvaluationEntity { get; set; }
    }
}
