/*
 * Three flags: match cycle, match channel, and remove the range around an injection.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.RemoveRanges {
    public class ChartRangesEntity {
        public bool MatchCycle { get; set; }
        public bool MatchChannel { get; set; }
        public bool RemoveRangeAroundInject { get; set; }
    }
}
