/*
 * Two injection roles for grouping; VariableInjection is 0 and the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum InjectionGroupingType
    {
        VariableInjection,
        ResponseInjection
    }
}
