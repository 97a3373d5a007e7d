namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Settings shared by all series; per-series affinity ranges live in AffinityRangeEntity.
    /// </summary>
    public class AffinityRangeAllSeriesSettingsEntity
    {
        // General settings for the affinity range not related to a specific series. Anything in here can be
        // present in the evaluation exactly once.

        // checkbox for showing interval
        public bool IsAffinityRangeVisible { get; set; }

        // checkbox for showing steadystate line
        public bool IsSteadyStateAffinityLineShown { get; set; }
    }

    }
