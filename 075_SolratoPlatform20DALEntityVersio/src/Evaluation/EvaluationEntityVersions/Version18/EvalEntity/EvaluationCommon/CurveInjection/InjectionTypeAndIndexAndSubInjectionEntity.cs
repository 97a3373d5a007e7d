/*
 * Names an injection by type and index plus a named sub-injection. Unlike
 * InjectionTypeAndIndexAndSubIndexEntity, it carries a NamedSubInjectionTypeDal value instead of a
 * numeric sub-index and count.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveInjection
{
    public class InjectionTypeAndIndexAndSubInjectionEntity
    {
        public InjectionTypeDal InjectionType { get; set; }
        public int Index { get; set; }
        public NamedSubInjectionTypeDal NamedSubInjection { get; set; }
    }
}
