/*
 * Holds three chart flags: match by cycle, match by channel, and remove the range around an
 * injection.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.RemoveRanges
{
    public class ChartRangesEntity
    {
        public bool MatchCycle { get; set; }
        public bool MatchChannel { get; set; }
        public bool RemoveRangeAroundInject { get; set; }
    }
}
