/*
 * Holds the thumbnail size, selection and export flags, and one axis settings object each for X
 * and Y, both null until assigned.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveGrouping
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
