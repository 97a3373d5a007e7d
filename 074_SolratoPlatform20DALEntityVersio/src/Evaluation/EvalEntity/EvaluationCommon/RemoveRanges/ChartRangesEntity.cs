/*
 * Holds three flags: match cycle, match channel and remove the range around the injection.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges
{
	public class ChartRangesEntity
	{
		public bool MatchCycle { get; set; }
		public bool MatchChannel { get; set; }
		public bool RemoveRangeAroundInject { get; set; }
	}
}
