/*
 * Pairs two injection references, one for the variable and one for the response.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveInjection
{
    public class VariableAndResponseInjectionsEntity
    {
        public InjectionTypeAndIndexEntity VariableInjection { get; set; }
        public InjectionTypeAndIndexEntity ResponseInjection { get; set; }
    }
}
