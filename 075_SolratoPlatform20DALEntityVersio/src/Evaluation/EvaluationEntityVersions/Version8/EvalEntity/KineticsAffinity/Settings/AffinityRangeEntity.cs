/*
 * Holds one series' affinity range marker settings: a relative time, a window width given in
 * percent, and a relative position.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeEntity
    {

        public double RelativeTime { get; set; } 

        // in percent
        public int Window { get; set; }
        public RelativePositionDal RelativePosition { get; set; }
    }
}
