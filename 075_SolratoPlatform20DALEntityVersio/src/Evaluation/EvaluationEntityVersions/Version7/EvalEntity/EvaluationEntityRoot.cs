/*
 * Wraps one EvaluationEntity under the shared EntityRoot base; the wrapped entity is null until
 * set.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity
{
    public class EvaluationEntityRoot : EntityRoot
    {
        public EvaluationEntity EvaluationEntity { get; set; }
    }
}
