/*
 * Display switches for affinity ranges and curves that apply to all series at once, unlike the
 * per-series AffinityRange held in SeriesEntity.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeAllSeriesSettingsEntity
    {
        public bool IsAffinityRangeVisible { get; set; }
        public bool IsSteadyStateAffinityLineShown { get; set; }
        public bool ExtrapolateAffinityCurves { get; set; }
        public bool ShowRmaxExpectedAndExtraCurves { get; set; }
    }
}
