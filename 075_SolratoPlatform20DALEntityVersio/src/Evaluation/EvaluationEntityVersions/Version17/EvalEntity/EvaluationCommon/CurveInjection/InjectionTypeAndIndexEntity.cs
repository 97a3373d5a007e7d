/*
 * Locates an injection by type and index. CurveFilterSectionEntity treats a non-null instance as
 * marking an injection filter section.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection {
    public class InjectionTypeAndIndexEntity {
        public InjectionTypeDal InjectionType { get; set; }
        public int Index { get; set; }
    }
}
