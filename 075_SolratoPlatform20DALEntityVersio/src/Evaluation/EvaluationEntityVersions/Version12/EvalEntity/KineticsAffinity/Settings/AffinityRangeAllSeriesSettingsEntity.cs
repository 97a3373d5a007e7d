/*
 * Holds two display switches for the affinity range that apply across all series of a kinetics
 * evaluation item.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeAllSeriesSettingsEntity
    {
        public bool IsAffinityRangeVisible { get; set; }
        public bool IsSteadyStateAffinityLineShown { get; set; }
    }
}
