namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning
{
    using System;

    /// <summary>
    /// Defines analysis range
    /// </summary>
    public class EpitopeBinningSensorgramGroupEntity
    {
        /// <summary>
        /// Gets or sets the  LowerLimit.
        /// </summary>
        public double LowerLimit { get; set; }

        /// <summary>
        /// Gets or sets the UpperLimit.
        /// </summary>
        public double UpperLimit { get; set; }

        /// <summary>
        /// Gets or sets the LeftIntegrationPos.
        /// </summary>
        public float LeftIntegrationPos { get; set; }

        /// <summary>
        /// Gets or sets the RightIntegrationPos.
        /// </summary>
        public float RightIntegrationPos { get; set; }

        /// <summary>
        /// Gets or sets the GroupId.
        /// </summary>
        public string GroupId { get; set; }

        /// <summary>
        /// Returns a new instance with all five values copied. GroupId is a string and is shared,
        /// which is harmless because strings are immutable. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public static EpitopeBinningSensorgramGroupEntity Clone(EpitopeBinningSensorgramGroupEntity entity)
        {
            return new EpitopeBinningSensorgramGroupEntity()
            {
                GroupId = entity.GroupId,
                LowerLimit = entity.LowerLimit,
                UpperLimit = entity.UpperLimit,
                LeftIntegrationPos = entity.LeftIntegrationPos,
                RightIntegrationPos = entity.RightIntegrationPos
            };
        }
    }
}
