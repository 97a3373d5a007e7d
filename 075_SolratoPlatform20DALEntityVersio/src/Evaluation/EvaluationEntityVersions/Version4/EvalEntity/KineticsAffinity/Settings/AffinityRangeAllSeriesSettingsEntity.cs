/*
 * Stores one flag that says whether the affinity range is visible for all series.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeAllSeriesSettingsEntity
    {
        public bool IsAffinityRangeVisible { get; set; }
    }
}
