using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Thumbnail settings for KineticsEntity
    /// </summary>
    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        /// <summary>
        /// Details what kind of thumbnails should be shown.
        ///
        /// One out of...:
        ///         * Sensorgram
        ///         * ChiVsConcentration
        ///         * ChiVsTime
        ///         * ResidualAndFit
        /// </summary>
        ///
        /// <see cref="Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Settings.ThumbnailTypeDal"/>
        public ThumbnailTypeDal ThumbnailType { get; set; }

        /// <summary>
        /// Log axis settings for the X axis of affinity thumbnails.
        /// </summary>
        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }      
    }
}
