using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Represents the <see cref="KineticsThumbnailSettingsEntity"/> class.
    /// </summary>
    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        /// <summary>
        /// Gets or sets the thumbnail type.
        /// </summary>
        /// <value>The thumbnail type.</value>
        public ThumbnailTypeDal ThumbnailType { get; set; }

        /// <summary>
        /// Gets or sets the parameters for the x-axis log axis conversion.
        /// </summary>
        /// <value>The Affinity XLogAxisSettings.</value>
        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether steady state affinity line is to be shown.
        /// </summary>
        /// <value><c>true</c> if [is steady state affinity line shown] is set; otherwise, <c>false</c>.</value>
        public bool IsSteadyStateAffinityLineShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether quality control symbol for individual curve fits on the affinity plot page.
        /// </summary>
        /// <value><c>true</c> if [is quality control symbol shown] is set; otherwise, <c>false</c>.</value>
        public bool IsQualityControlSymbolShown { get; set; }

        ///<summary>
        /// Gets or sets the ExtrapolateAffinityCurves.
        ///</summary>
        ///<value>ExtrapolateAffinityCurves.</value>
        public bool ExtrapolateAffinityCurves { get; set; }

        ///<summary>
        /// Gets or sets the ShowRmaxExpectedAndExtraCurves.
        ///</summary>
        ///<value>ShowRmaxExpectedAndExtraCurves.</value>
        public bool ShowRmaxExpectedAndExtraCurves { get; set; }
    }
}
