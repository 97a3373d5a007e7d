/*
 * Thumbnail size choices: Standard 0, Small 1, Detailed 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum ThumbnailSizeDal
    {
        Standard,
        Small,
        Detailed
    }
}
