/*
 * Two injection roles for grouping: VariableInjection 0 and ResponseInjection 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum InjectionGroupingType
    {
        VariableInjection = 0,
        ResponseInjection = 1
    }
}
