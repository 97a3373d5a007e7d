/*
 * Wraps one EvaluationEntity under the shared EntityRoot base and adds no logic.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity
{
    public class EvaluationEntityRoot : EntityRoot
    {
        public EvaluationEntity EvaluationEntity { get; set; }
    }
}
