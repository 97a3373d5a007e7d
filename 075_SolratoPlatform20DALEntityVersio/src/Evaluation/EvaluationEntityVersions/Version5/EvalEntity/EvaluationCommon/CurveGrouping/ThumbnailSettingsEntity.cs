/*
 * Settings for thumbnail display and export: size, selection behaviour, whether only selected
 * thumbnails are exported, and per-axis scaling.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveGrouping
{
    public class ThumbnailSettingsEntity
    {
        public ThumbnailSizeDal ThumbnailSize { get; set; }

        public bool IsToggleSelection { get; set; }

        public bool ExportOnlySelected { get; set; }

        public ThumbnailAxisSettingsEntity XSettings { get; set; }

        public ThumbnailAxisSettingsEntity YSettings { get; set; }
    }

    /// <summary>
    /// Used for both the X and Y axis. It keeps a manual minimum and maximum alongside the scale
    /// mode.
    /// </summary>
    public class ThumbnailAxisSettingsEntity
    {
        public float ManualMin { get; set; }
        public float ManualMax { get; set; }
        public ScaleModeDal ScaleMode { get; set; }
    }

    /// <summary>
    /// Stands alone; neither of the other two classes here refers to it.
    /// </summary>
    public class ThumbnailLogAxisSettingsEntity
    {
        public bool IsLogarithmicScale { get; set; }
    }
}
