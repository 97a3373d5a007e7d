/*
 * Describes an affinity range by a relative time, a window and a position relative to that time.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeEntity
    {
        public double RelativeTime { get; set; }
        /// <summary>
        /// A whole number that nothing here bounds, so a zero or negative window is stored as
        /// given.
        /// </summary>
        public int Window { get; set; }
        public RelativePositionDal RelativePosition { get; set; }
    }
}
