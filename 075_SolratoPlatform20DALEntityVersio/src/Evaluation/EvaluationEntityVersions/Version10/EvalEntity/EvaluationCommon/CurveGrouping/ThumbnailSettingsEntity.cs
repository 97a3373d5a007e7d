/*
 * Thumbnail display options: a size, two selection flags, and separate settings objects for the X
 * and Y axes, each null until assigned.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveGrouping
{
    public class ThumbnailSettingsEntity
    {
        public ThumbnailSizeDal ThumbnailSize { get; set; }
        public bool IsToggleSelection { get; set; }
        public bool ExportOnlySelected { get; set; }
        public ThumbnailAxisSettingsEntity XSettings { get; set; }
        public ThumbnailAxisSettingsEntity YSettings { get; set; }
    }
}
