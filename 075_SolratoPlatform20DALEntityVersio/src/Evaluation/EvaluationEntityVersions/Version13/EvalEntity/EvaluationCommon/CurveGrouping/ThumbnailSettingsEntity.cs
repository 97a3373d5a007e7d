/*
 * Collects thumbnail display options: the size, the toggle-selection and export-only-selected
 * flags, and separate X and Y axis settings. The axis settings are references that stay null until
 * assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping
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
