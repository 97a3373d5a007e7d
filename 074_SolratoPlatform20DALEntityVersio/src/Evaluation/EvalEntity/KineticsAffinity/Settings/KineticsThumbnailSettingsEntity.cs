/*
 * Extends the base thumbnail settings for kinetics plots with a thumbnail type, log-axis settings
 * for the affinity X axis and several display flags.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings
{
    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        public ThumbnailTypeDal ThumbnailType { get; set; }
        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }
        /// <summary>
        /// These flags share names with AffinityRangeAllSeriesSettingsEntity, but they are separate
        /// values used for thumbnails.
        /// </summary>
        public bool IsSteadyStateAffinityLineShown { get; set; }
        public bool IsQualityControlSymbolShown { get; set; }
        public bool ExtrapolateAffinityCurves { get; set; }
        public bool ShowRmaxExpectedAndExtraCurves { get; set; }
    }
}
