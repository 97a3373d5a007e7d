/*
 * Four display flags for affinity ranges and curves, held once in KineticsEntity, whereas each
 * SeriesEntity has its own AffinityRangeEntity.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeAllSeriesSettingsEntity 
    {
        public bool IsAffinityRangeVisible { get; set; }
        public bool IsSteadyStateAffinityLineShown { get; set; }
        public bool ExtrapolateAffinityCurves { get; set; }
        public bool ShowRmaxExpectedAndExtraCurves { get; set; }
    }
}
