/*
 * Holds two display switches for the affinity range across all series, both false by default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeAllSeriesSettingsEntity
    {
        public bool IsAffinityRangeVisible { get; set; }
        public bool IsSteadyStateAffinityLineShown { get; set; }
    }
}
