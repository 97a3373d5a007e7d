/*
 * Chart options for removed ranges: whether to match by cycle, whether to match by channel, and
 * whether to remove the range around injections.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges
{
	public class ChartRangesEntity
	{
		public bool MatchCycle { get; set; }
		public bool MatchChannel { get; set; }
		public bool RemoveRangeAroundInject { get; set; }
	}
}
