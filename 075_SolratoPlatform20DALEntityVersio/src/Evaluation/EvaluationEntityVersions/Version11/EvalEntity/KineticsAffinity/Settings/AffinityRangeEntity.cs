/*
 * Per-series affinity range setting: a relative time, an integer window and a relative position
 * value, kept as plain properties with no range checks.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeEntity
    {
        public double RelativeTime { get; set; }

        public int Window { get; set; }

        public RelativePositionDal RelativePosition { get; set; }
    }
}
