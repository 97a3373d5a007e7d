/*
 * Three flags for chart range removal: match by cycle, match by channel, and remove a range around
 * injections.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.RemoveRanges
{
    public class ChartRangesEntity
    {
        public bool MatchCycle { get; set; }
        public bool MatchChannel { get; set; }
        public bool RemoveRangeAroundInject { get; set; }
    }
}
