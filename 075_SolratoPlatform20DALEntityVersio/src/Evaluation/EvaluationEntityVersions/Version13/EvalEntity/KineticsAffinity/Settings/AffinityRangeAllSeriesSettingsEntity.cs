/*
 * Two display flags for the affinity range across all series; both default to false.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings
{
	public class AffinityRangeAllSeriesSettingsEntity
	{
		public bool IsAffinityRangeVisible { get; set; }
		public bool IsSteadyStateAffinityLineShown { get; set; }
	}
}
