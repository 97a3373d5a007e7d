/*
 * Three flags: match cycle, match channel, and remove the range around injections.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
{
	public class SampleChartRangesEntity
	{
		public bool MatchCycle { get; set; }
		public bool MatchChannel { get; set; }
		public bool RemoveRangeAroundInject { get; set; }
	}
}
