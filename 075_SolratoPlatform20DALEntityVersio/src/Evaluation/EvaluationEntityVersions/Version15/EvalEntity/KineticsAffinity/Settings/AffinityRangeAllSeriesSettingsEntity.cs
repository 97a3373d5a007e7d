/*
 * Holds two display flags for affinity ranges across all series; both start false.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeAllSeriesSettingsEntity
    {
        public bool IsAffinityRangeVisible { get; set; }
        public bool IsSteadyStateAffinityLineShown { get; set; }
    }
}
