using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Represents the <see cref="AffinityRangeEntity"/> class.
    /// </summary>
    public class AffinityRangeEntity
    {
        /// <summary>
        /// Gets or sets the relative time.
        /// </summary>
        /// <value>The relative time.</value>
        public double RelativeTime { get; set; }

        /// <summary>
        /// Gets or sets the window.
        /// </summary>
        /// <value>The window.</value>
        public int Window { get; set; }

        /// <summary>
        /// Gets or sets the relative position.
        /// </summary>
        /// <value>The relative position.</value>
        public RelativePositionDal RelativePosition { get; set; }
    }
}
