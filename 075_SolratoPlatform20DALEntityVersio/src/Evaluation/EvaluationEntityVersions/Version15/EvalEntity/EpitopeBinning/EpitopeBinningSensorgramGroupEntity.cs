/*
 * Describes one sensorgram group by its id, a lower and upper limit, and a left and right
 * integration position, and provides a field-by-field copy.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningSensorgramGroupEntity
    {
        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public float LeftIntegrationPos { get; set; }

        public float RightIntegrationPos { get; set; }

        public string GroupId { get; set; }

        /// <summary>
        /// Builds a new instance from the five properties of the given one, so later changes to
        /// either object leave the other alone; the string id is shared, which is harmless because
        /// strings are immutable. A null argument throws NullReferenceException.
        /// </summary>
        public static EpitopeBinningSensorgramGroupEntity Clone(EpitopeBinningSensorgramGroupEntity entity) =>
            new EpitopeBinningSensorgramGroupEntity
            {
                GroupId = entity.GroupId, LowerLimit = entity.LowerLimit, UpperLimit = entity.UpperLimit,
                LeftIntegrationPos = entity.LeftIntegrationPos, RightIntegrationPos = entity.RightIntegrationPos
            };
    }
}
