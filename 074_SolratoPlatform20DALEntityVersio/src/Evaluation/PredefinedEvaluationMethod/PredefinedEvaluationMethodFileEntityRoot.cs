/*
 * Wraps one predefined evaluation method file under the shared EntityRoot base. The wrapped entity
 * starts null.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.PredefinedEvaluationMethod
{
    public class PredefinedEvaluationMethodFileEntityRoot : EntityRoot
    {
        public PredefinedEvaluationMethodFileEntity PredefinedEvaluationMethodFileEntity { get; set; }
    }
}
