/*
 * Holds thumbnail display settings: a size, two selection flags and one axis settings object each
 * for X and Y. Each axis settings object stores a manual minimum and maximum along with a scale
 * mode.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Contains all thumbnail specific properties.
    /// </summary>
    public class ThumbnailSettingsEntity
    {
        public ThumbnailSizeDal ThumbnailSize { get; set; }
        public bool IsToggleSelection { get; set; }
        public bool ExportOnlySelected { get; set; }
        /// <summary>
        /// Nothing here creates the axis objects, so XSettings and YSettings stay null until they
        /// are assigned.
        /// </summary>
        public ThumbnailAxisSettingsEntity XSettings { get; set; }
        public ThumbnailAxisSettingsEntity YSettings { get; set; }
    }

    /// <summary>
    /// Contains all axis specific properties.
    /// </summary>
    public class ThumbnailAxisSettingsEntity
    {
        /// <summary>
        /// Nothing here checks that ManualMin stays below ManualMax.
        /// </summary>
        public float ManualMin { get; set; }
        public float ManualMax { get; set; }
        public ScaleModeDal ScaleMode { get; set; }
    }
}
