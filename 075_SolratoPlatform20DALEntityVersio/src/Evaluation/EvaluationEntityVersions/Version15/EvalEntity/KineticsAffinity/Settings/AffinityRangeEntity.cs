/*
 * Describes one affinity range as a relative time, an integer window and a relative position. No
 * defaults or range checks are applied.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeEntity
    {
        public double RelativeTime { get; set; }
        public int Window { get; set; }
        public RelativePositionDal RelativePosition { get; set; }
    }
}
