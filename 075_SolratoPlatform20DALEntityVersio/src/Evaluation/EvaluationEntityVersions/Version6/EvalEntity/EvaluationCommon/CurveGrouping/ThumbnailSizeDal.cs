/*
 * Thumbnail size; Standard is zero, so it is the default ahead of Small and Detailed.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum ThumbnailSizeDal
    {
        Standard,
        Small,
        Detailed,
    }
}
