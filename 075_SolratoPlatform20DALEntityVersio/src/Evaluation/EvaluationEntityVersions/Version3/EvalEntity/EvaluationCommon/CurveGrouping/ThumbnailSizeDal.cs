/*
 * Three thumbnail sizes; Standard is 0, so it is the default, not Small.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum ThumbnailSizeDal
    {
        Standard,
        Small,
        Detailed
    }
}
