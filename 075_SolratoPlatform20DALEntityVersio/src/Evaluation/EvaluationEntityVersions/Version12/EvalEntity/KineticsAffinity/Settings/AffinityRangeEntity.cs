/*
 * Describes one affinity range by a relative time, an integer window and a relative position taken
 * from an enum defined elsewhere.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeEntity
    {
        public double RelativeTime { get; set; }
        public int Window { get; set; }
        public RelativePositionDal RelativePosition { get; set; }
    }
}
