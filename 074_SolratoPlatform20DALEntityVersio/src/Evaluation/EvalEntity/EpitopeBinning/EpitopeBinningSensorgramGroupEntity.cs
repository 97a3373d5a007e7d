/*
 * A sensorgram group: lower and upper limits as doubles, left and right integration positions as
 * floats, and a string id.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningSensorgramGroupEntity
    {
        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public float LeftIntegrationPos { get; set; }

        public float RightIntegrationPos { get; set; }

        public string GroupId { get; set; }

        /// <summary>
        /// Copies all five properties into a new instance. Each one is a value type or an immutable
        /// string, so the copy shares nothing mutable with the source; a null entity throws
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
                RightIntegrationPos = entity.RightIntegrationPos
            };
        }
    }
}
