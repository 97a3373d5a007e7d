/*
 * Thumbnail sizes: Standard 0 is the default, then Small 1 and Detailed 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum ThumbnailSizeDal
    {
        Standard = 0,
        Small=1,
        Detailed=2
    }
}
