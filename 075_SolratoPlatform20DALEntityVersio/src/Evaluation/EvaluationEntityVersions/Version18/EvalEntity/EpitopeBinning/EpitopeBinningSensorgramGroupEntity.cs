/*
 * Describes one sensorgram group by its id, a lower and upper limit, and left and right
 * integration positions, with a static helper that copies a group.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningSensorgramGroupEntity
    {
        public double LowerLimit { get; set; }
        public double UpperLimit { get; set; }
        public float LeftIntegrationPos { get; set; }
        public float RightIntegrationPos { get; set; }
        public string GroupId { get; set; }

        /// <summary>
        /// Copies all five properties into a new instance. They are value types or an immutable
        /// string, so the copy shares no mutable state with the source. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public static EpitopeBinningSensorgramGroupEntity Clone(EpitopeBinningSensorgramGroupEntity entity)
        {
            return new EpitopeBinningSensorgramGroupEntity
            {
                GroupId = entity.GroupId,
                LowerLimit = entity.LowerLimit,
                UpperLimit = entity.UpperLimit,
                LeftIntegrationPos = entity.LeftIntegrationPos,
                RightIntegrationPos = entity.RightIntegrationPos,
            };
        }
    }
}
