/*
 * Places the affinity range with a relative time, an integer window and a relative position enum;
 * both numbers start at zero on a new instance, and nothing here checks their range.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeEntity
    {
        public double RelativeTime { get; set; }

        public int Window { get; set; }

        public RelativePositionDal RelativePosition { get; set; }
    }
}
