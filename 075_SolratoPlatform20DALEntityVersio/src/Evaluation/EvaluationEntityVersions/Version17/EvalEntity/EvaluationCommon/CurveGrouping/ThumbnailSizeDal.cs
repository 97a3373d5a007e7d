/*
 * Thumbnail sizes; Standard is 0 and the default, so Small is 1, not 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum ThumbnailSizeDal
    {
        Standard,
        Small,
        Detailed
    }
}
