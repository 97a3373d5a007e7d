/*
 * Pairs two injection references, one for the variable and one for the response; either may be
 * null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveInjection
{
    public class VariableAndResponseInjectionsEntity
    {
        public InjectionTypeAndIndexEntity VariableInjection { get; set; }
        public InjectionTypeAndIndexEntity ResponseInjection { get; set; }
    }
}
