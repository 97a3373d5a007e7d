using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Extends the common thumbnail settings with kinetics-specific choices.
    /// </summary>
    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        /// <summary>
        /// Which kind of chart the thumbnail shows.
        /// </summary>
        public ThumbnailTypeDal ThumbnailType { get; set; }
        /// <summary>
        /// Log axis settings used only for the affinity thumbnail x axis.
        /// </summary>
        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }

        // Should the line from the intersection point in the affinity diagram thumbnail to the x axis be shown
        public bool IsSteadyStateAffinityLineShown { get; set; }
    }
}
