/*
 * Wraps one EvaluationEntity under the shared EntityRoot base. The wrapped entity starts null.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity
{
    public class EvaluationEntityRoot : EntityRoot
    {
        public EvaluationEntity EvaluationEntity { get; set; }
    }
}
