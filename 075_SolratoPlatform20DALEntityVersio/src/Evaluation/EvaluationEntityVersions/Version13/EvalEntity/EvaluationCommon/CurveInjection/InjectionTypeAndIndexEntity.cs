/*
 * Identifies an injection by its type and an integer index. CurveFilterSectionEntity treats a
 * section as injection-based exactly when it holds one of these.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveInjection
{
    public class InjectionTypeAndIndexEntity
    {
        public InjectionTypeDal InjectionType { get; set; }

        public int Index { get; set; }
    }
}
