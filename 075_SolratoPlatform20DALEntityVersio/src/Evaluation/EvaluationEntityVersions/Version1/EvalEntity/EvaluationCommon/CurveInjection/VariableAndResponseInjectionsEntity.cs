/*
 * Pairs two injection references, one named as the variable and one as the response; either may be
 * null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveInjection
{
    public class VariableAndResponseInjectionsEntity
    {
        public InjectionTypeAndIndexEntity VariableInjection { get; set; }

        public InjectionTypeAndIndexEntity ResponseInjection { get; set; }
    }
}
