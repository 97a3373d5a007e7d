/*
 * Holds two display toggles for the affinity range across all series; both start as false.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeAllSeriesSettingsEntity
    {
        public bool IsAffinityRangeVisible { get; set; }
        public bool IsSteadyStateAffinityLineShown { get; set; }
    }
}
