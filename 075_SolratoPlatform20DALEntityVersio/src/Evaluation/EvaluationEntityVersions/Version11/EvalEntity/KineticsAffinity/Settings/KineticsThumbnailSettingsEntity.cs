/*
 * Extends the shared thumbnail settings with a thumbnail type, log-axis settings for the affinity
 * X axis and a steady-state line flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings
{
    #region Using Directives

    using EvaluationCommon.CurveGrouping;

    #endregion

    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        #region Properties

        public ThumbnailTypeDal ThumbnailType { get; set; }

        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }

        /// <summary>
        /// Kept apart from the flag of the same name in AffinityRangeAllSeriesSettingsEntity;
        /// setting one does not change the other.
        /// </summary>
        public bool IsSteadyStateAffinityLineShown { get; set; }

        #endregion
    }
}
