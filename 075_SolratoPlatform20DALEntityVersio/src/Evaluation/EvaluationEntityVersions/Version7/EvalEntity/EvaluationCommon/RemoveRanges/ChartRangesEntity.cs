/*
 * Holds three chart range options: matching by cycle, matching by channel, and removing the range
 * around an injection.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.RemoveRanges
{
    public class ChartRangesEntity
    {
        public bool MatchCycle { get; set; }
        public bool MatchChannel { get; set; }
        public bool RemoveRangeAroundInject { get; set; }
    }
}
