namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Represents the entity for an epitope binning sensorgram chart group.
    /// </summary>
    public class EpitopeBinningSensorgramGroupEntity
    {
        /// <summary>
        /// Gets or sets the lower limit of a Sensorgram that is currently valid for Cycle Plot.
        /// </summary>
        public double LowerLimit { get; set; }

        /// <summary>
        /// Gets or sets the upper limit of a Sensorgram that is currently valid for Cycle Plot.
        /// </summary>
        public double UpperLimit { get; set; }

        /// <summary>
        /// Gets or sets the position of the left integration point.
        /// </summary>
        public float LeftIntegrationPos { get; set; }

        /// <summary>
        /// Gets or sets the position of the right integration point.
        /// </summary>
        public float RightIntegrationPos { get; set; }

        /// <summary>
        /// Gets or sets the GroupId of the concentration sensorgram chart group.
        /// </summary>
        public string GroupId { get; set; }

        /// <summary>
        /// Creates a copy of the given instance.
        /// </summary>
        /// <param name="entity">The given instance to be copied.</param>
        /// <returns>A copy of the given instance.</returns>
        public static EpitopeBinningSensorgramGroupEntity Clone(EpitopeBinningSensorgramGroupEntity entity)
        {
            // This is a field-by-field copy of all five properties. A property added to this class
            // must also be added here, or clones silently drop it. A null argument throws a
            // NullReferenceException when the first property is read.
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
