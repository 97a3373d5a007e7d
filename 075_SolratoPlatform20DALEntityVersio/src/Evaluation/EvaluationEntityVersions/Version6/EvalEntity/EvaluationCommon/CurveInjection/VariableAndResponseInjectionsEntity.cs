/*
 * Pairs the injection used for the variable with the injection used for the response; both start
 * null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveInjection
{
    public class VariableAndResponseInjectionsEntity
    {
        public InjectionTypeAndIndexEntity VariableInjection { get; set; }

        public InjectionTypeAndIndexEntity ResponseInjection { get; set; }
    }
}
