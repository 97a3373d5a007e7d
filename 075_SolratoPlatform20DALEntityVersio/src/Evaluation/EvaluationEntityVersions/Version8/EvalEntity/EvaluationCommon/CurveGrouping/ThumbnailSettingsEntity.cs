/*
 * Settings for thumbnail views: size, toggle-selection and export-only-selected flags, and a scale
 * mode with manual bounds per axis. XSettings and YSettings are null until assigned. The log-scale
 * class is not referenced by the other two classes here.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveGrouping
{
    public class ThumbnailSettingsEntity
    {
        public ThumbnailSizeDal ThumbnailSize { get; set; }
        public bool IsToggleSelection { get; set; }
        public bool ExportOnlySelected { get; set; }
        public ThumbnailAxisSettingsEntity XSettings { get; set; }
        public ThumbnailAxisSettingsEntity YSettings { get; set; }
    }

    public class ThumbnailAxisSettingsEntity
    {
        public float ManualMin { get; set; }
        public float ManualMax { get; set; }
        public ScaleModeDal ScaleMode { get; set; }
    }

    public class ThumbnailLogAxisSettingsEntity
    {
        public bool IsLogarithmicScale { get; set; }
    }
}
