/*
 * Thumbnail size, selection and export flags, plus separate X and Y axis settings. Both axis
 * objects start null, and nothing here creates them.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping {
    public class ThumbnailSettingsEntity {
        public ThumbnailSizeDal ThumbnailSize { get; set; }
        public bool IsToggleSelection { get; set; }
        public bool ExportOnlySelected { get; set; }
        public ThumbnailAxisSettingsEntity XSettings { get; set; }
        public ThumbnailAxisSettingsEntity YSettings { get; set; }
    }
}
