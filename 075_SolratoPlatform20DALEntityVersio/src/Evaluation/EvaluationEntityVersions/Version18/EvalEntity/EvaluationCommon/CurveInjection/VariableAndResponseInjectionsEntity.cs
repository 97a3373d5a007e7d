/*
 * Pairs a variable injection with a response injection, each given by type, index and named
 * sub-injection. Both start null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveInjection
{
    public class VariableAndResponseInjectionsEntity
    {
        public InjectionTypeAndIndexAndSubInjectionEntity VariableInjection { get; set; }
        public InjectionTypeAndIndexAndSubInjectionEntity ResponseInjection { get; set; }
    }
}
