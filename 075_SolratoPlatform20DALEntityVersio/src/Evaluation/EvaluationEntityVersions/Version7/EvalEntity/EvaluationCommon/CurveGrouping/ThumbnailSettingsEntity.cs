/*
 * Groups thumbnail settings: size, selection toggling, export of only the selected items, and
 * separate axis settings for X and Y.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveGrouping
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
