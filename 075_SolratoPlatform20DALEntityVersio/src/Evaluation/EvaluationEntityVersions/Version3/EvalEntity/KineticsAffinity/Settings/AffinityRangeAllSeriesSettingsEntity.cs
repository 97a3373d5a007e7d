/*
 * A single visibility flag for the affinity range that applies across all series.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
{
	public class AffinityRangeAllSeriesSettingsEntity
	{
		public bool IsAffinityRangeVisible { get; set; }
	}
}
