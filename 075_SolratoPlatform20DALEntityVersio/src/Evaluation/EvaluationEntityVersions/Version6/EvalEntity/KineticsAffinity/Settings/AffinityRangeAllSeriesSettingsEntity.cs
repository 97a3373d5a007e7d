namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Affinity range settings for all Series.
    /// All series in a step share the same range settings.
    /// </summary>
    public class AffinityRangeAllSeriesSettingsEntity
    {
        /// <summary>
        /// One visibility flag shared by every series, as opposed to the AffinityRange kept for
        /// each series.
        /// </summary>
        public bool IsAffinityRangeVisible { get; set; }
    }
}
