/*
 * Settings for curve grouping: whether axis scales are individual, shared or manual, the thumbnail
 * size, and whether grouping uses the variable or the response injection.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum ScaleModeDal
    {
        Individual,
        Same,
        Manual
    }

    public enum ThumbnailSizeDal
    {
        Standard,
        Small,
        Detailed
    }

    public enum InjectionGroupingType
    {
        VariableInjection,
        ResponseInjection
    }
}
