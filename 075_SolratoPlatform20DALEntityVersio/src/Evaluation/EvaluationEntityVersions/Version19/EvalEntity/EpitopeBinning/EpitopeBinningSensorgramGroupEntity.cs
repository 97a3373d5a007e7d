/*
 * Holds one sensorgram group's limits and integration positions, keyed by GroupId.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningSensorgramGroupEntity
    {
        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public float LeftIntegrationPos { get; set; }

        public float RightIntegrationPos { get; set; }

        public string GroupId { get; set; }

        /// <summary>
        /// Copies all five properties into a new instance; all are value types or a string, so
        /// edits to the copy never reach the source. A null argument throws, and a property added
        /// later stays default unless copied here too.
        /// </summary>
        public static EpitopeBinningSensorgramGroupEntity Clone(EpitopeBinningSensorgramGroupEntity entity) =>
            new EpitopeBinningSensorgramGroupEntity
            {
                GroupId = entity.GroupId,
                LowerLimit = entity.LowerLimit,
                UpperLimit = entity.UpperLimit,
                LeftIntegrationPos = entity.LeftIntegrationPos,
                RightIntegrationPos = entity.RightIntegrationPos
            };
    }
}
