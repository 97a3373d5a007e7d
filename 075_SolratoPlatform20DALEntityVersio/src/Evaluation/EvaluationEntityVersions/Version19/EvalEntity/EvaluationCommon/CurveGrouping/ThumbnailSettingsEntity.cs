using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Declared so kinetics thumbnail settings can be stored through this type.
    /// </summary>
    [KnownType(typeof (KineticsThumbnailSettingsEntity))]
    public class ThumbnailSettingsEntity
    {
        public ThumbnailSizeDal ThumbnailSize { get; set; }

        public bool IsToggleSelection { get; set; }

        public bool ExportOnlySelected { get; set; }

        /// <summary>
        /// Axis settings may be null when no scaling was saved.
        /// </summary>
        public ThumbnailAxisSettingsEntity XSettings { get; set; }

        public ThumbnailAxisSettingsEntity YSettings { get; set; }
    }

    /// <summary>
    /// Manual bounds apply only when ScaleMode selects user scaling.
    /// </summary>
    public class ThumbnailAxisSettingsEntity
    {
        /// <summary>
        /// Manual min value for export, if export mode is users scaling
        /// </summary>
        public float ManualMin { get; set; }

        /// <summary>
        /// Manual max value for export, if export mode is users scaling
        /// </summary>
        public float ManualMax { get; set; }

        /// <summary>
        /// Information which scale mode has been selected
        /// </summary>
        public ScaleModeDal ScaleMode { get; set; }
    }

    /// <summary>
    /// Holds only the log scale flag; it is not part of ThumbnailSettingsEntity.
    /// </summary>
    public class ThumbnailLogAxisSettingsEntity
    {
        public bool IsLogarithmicScale { get; set; }
    }
}
