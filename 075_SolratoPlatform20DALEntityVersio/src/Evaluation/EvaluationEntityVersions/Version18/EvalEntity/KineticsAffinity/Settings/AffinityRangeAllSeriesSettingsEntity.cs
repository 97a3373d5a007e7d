using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Represents the <see cref="AffinityRangeAllSeriesSettingsEntity"/> class.
    /// </summary>
    public class AffinityRangeAllSeriesSettingsEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether the affinity area will be shown on the AssociationDissociation chart.
        /// </summary>
        /// <value><c>true</c> if the affinity area on the AssociationDissociation chart will be shown; otherwise, <c>false</c>.</value>
        public bool IsAffinityRangeVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is steady state affinity line shown].
        /// </summary>
        /// <value><c>true</c> if [is steady state affinity line shown]; otherwise, <c>false</c>.</value>
        public bool IsSteadyStateAffinityLineShown { get; set; }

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
