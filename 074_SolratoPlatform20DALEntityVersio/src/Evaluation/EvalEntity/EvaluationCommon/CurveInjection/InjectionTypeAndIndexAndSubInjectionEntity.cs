/*
 * Identifies an injection by type and index plus a named sub-injection, unlike
 * InjectionTypeAndIndexAndSubIndexEntity, which uses a numeric sub-index and a count.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection
{
    public class InjectionTypeAndIndexAndSubInjectionEntity
    {
        public InjectionTypeDal InjectionType { get; set; }

        public int Index { get; set; }

        public NamedSubInjectionTypeDal NamedSubInjection { get; set; }
    }
}
