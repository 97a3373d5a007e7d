/*
 * Whether curves are grouped by variable injection or by response injection.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum InjectionGroupingType
    {
        VariableInjection,
        ResponseInjection,
    }
}
