/*
 * Per-series affinity range made of a relative time, an integer window and a relative position
 * value; the code sets no units or bounds on them.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeEntity
    {
        public double RelativeTime { get; set; }
        public int Window { get; set; }
        public RelativePositionDal RelativePosition { get; set; }
    }
}
