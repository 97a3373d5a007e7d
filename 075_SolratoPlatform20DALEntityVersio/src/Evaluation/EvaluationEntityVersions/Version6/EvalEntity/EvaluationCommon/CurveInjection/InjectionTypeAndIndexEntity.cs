/*
 * Identifies an injection by its type and an integer index; a filter section that carries this
 * pair counts as an injection section.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveInjection
{
    public class InjectionTypeAndIndexEntity
    {
        public InjectionTypeDal InjectionType { get; set; }

        public int Index { get; set; }
    }
}
