/*
 * Describes an affinity range with three values: a relative time as a double, an integer window
 * and a RelativePositionDal position. All three start at zero or at the enum's default.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeEntity
    {
        public double RelativeTime { get; set; }
        /// <summary>
        /// This is an int, unlike RelativeTime, so a fractional window cannot be stored.
        /// </summary>
        public int Window { get; set; }
        public RelativePositionDal RelativePosition { get; set; }
    }
}
