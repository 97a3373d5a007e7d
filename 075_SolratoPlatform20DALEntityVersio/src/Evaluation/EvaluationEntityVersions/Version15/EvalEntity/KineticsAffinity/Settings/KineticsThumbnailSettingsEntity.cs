using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Serialization partner of the <see cref="KineticsThumbnailSettings"/> class.
    /// Needs to be manually maintained when the <see cref="KineticsThumbnailSettings"/> class changes.
    /// </summary>	
    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        /// <summary>
        /// Gets or sets the thumbnail flag for Qualitycontrol symbol.
        /// </summary>
        public bool IsQualityControlSymbolShown { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail flag for stready state affinity line symbol.
        /// </summary>
        public bool IsSteadyStateAffinityLineShown { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail log axis settings for affinity x-axis, see <see cref="ThumbnailLogAxisSettingsEntity"/>.
        /// </summary>
        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail type, see <see cref="ThumbnailTypeDal"/>.
        /// </summary>
        public ThumbnailTypeDal ThumbnailType { get; set; }
    }
}
