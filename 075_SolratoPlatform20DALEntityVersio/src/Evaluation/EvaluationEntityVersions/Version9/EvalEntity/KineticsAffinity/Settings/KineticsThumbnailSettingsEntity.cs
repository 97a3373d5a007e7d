using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Adds kinetics-only thumbnail options to the common thumbnail settings.
    /// </summary>
    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        /// <summary>
        /// Get or set the grouping of the thumbnails to view.
        /// </summary>
        public ThumbnailTypeDal ThumbnailType { get; set; }

        /// <summary>
        /// Gets or sets the log axis settings for the affinity plot.
        /// </summary>
        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the steady state affinity line is shown in the thumbnails.
        /// </summary>
        public bool IsSteadyStateAffinityLineShown { get; set; }
    }
}
