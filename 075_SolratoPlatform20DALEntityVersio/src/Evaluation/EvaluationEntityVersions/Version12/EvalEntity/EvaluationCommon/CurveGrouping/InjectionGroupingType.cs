/*
 * Says whether grouping uses the variable injection or the response injection.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum InjectionGroupingType
    {
        VariableInjection = 0,
        ResponseInjection = 1
    }
}
