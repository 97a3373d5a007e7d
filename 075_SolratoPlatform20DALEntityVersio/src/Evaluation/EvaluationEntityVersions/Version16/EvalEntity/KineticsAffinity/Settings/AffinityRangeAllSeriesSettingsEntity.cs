/*
 * Stores two display flags: whether the affinity range is visible and whether the steady-state
 * affinity line is shown across all series.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeAllSeriesSettingsEntity
    {
        public bool IsAffinityRangeVisible { get; set; }

        public bool IsSteadyStateAffinityLineShown { get; set; }
    }
}
