/*
 * Pairs two injection type-and-index references, one for the variable injection and one for the
 * response injection; either may be null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveInjection
{
    public class VariableAndResponseInjectionsEntity
    {
        public InjectionTypeAndIndexEntity VariableInjection { get; set; }
        public InjectionTypeAndIndexEntity ResponseInjection { get; set; }
    }
}
