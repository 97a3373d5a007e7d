/*
 * Root wrapper that holds one EvaluationEntity under the shared EntityRoot base.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity
{
    public class EvaluationEntityRoot : EntityRoot
    {
        public EvaluationEntity EvaluationEntity { get; set; }
    }
}
