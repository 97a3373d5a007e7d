/*
 * Pairs the injection used as the variable with the injection used as the response, each given by
 * type, index and named sub-injection.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection
{
    public class VariableAndResponseInjectionsEntity
    {
        public InjectionTypeAndIndexAndSubInjectionEntity VariableInjection { get; set; }

        public InjectionTypeAndIndexAndSubInjectionEntity ResponseInjection { get; set; }
    }
}
