/*
 * Extends ThumbnailSettingsEntity with kinetics thumbnail options: the thumbnail type, log-axis
 * settings for the affinity x axis and four display flags. Three of these flags share names with
 * AffinityRangeAllSeriesSettingsEntity but are stored separately, so changing one leaves the other
 * unchanged.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings
{
    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        public ThumbnailTypeDal ThumbnailType { get; set; }
        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }
        public bool IsSteadyStateAffinityLineShown { get; set; }
        public bool IsQualityControlSymbolShown { get; set; }
        public bool ExtrapolateAffinityCurves { get; set; }
        public bool ShowRmaxExpectedAndExtraCurves { get; set; }
    }
}
