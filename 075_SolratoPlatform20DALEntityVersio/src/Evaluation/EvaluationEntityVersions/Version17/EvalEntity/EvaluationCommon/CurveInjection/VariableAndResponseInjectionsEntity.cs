/*
 * Pairs two injection references, one for the variable and one for the response. Both start null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection {
    public class VariableAndResponseInjectionsEntity {
        public InjectionTypeAndIndexAndSubInjectionEntity VariableInjection { get; set; }

        public InjectionTypeAndIndexAndSubInjectionEntity ResponseInjection { get; set; }
    }
}
