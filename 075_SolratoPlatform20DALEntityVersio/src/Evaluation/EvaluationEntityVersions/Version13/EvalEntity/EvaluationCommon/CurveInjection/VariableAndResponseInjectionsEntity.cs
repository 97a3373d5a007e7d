/*
 * Pairs two injections, one as the variable and one as the response, each given by its type and
 * index.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveInjection
{
    public class VariableAndResponseInjectionsEntity
    {
        public InjectionTypeAndIndexEntity VariableInjection { get; set; }

        public InjectionTypeAndIndexEntity ResponseInjection { get; set; }
    }
}
