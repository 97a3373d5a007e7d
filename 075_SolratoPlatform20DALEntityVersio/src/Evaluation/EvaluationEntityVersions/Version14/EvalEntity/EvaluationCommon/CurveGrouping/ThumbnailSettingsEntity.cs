/*
 * Serializable thumbnail options: size, a toggle-selection flag, an export-only-selected flag, and
 * separate X and Y axis settings. Both axis settings objects stay null until assigned, so readers
 * have to check for null or set them first.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping
{
    [Serializable()]
    public class ThumbnailSettingsEntity
    {
        public ThumbnailSizeDal ThumbnailSize { get; set; }

        public bool IsToggleSelection { get; set; }

        public bool ExportOnlySelected { get; set; }

        public ThumbnailAxisSettingsEntity XSettings { get; set; }

        public ThumbnailAxisSettingsEntity YSettings { get; set; }
    }
}
