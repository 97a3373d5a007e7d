namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Represents the <see cref="ParameterEntity"/> class.
    /// </summary>
    public class ParameterEntity
    {
        /// <summary>
        /// Gets or sets an unique <see cref="ParameterIdentifierEntity"/> of the <see cref="ParameterEntity"/>.
        /// </summary>
        /// <value>A <see cref="ParameterIdentifierEntity"/>.</value>
        public ParameterIdentifierEntity ParameterIdentifierEntity { get; set; }

        /// <summary>
        /// Gets or sets an unique <see cref="FittedParameterItemEntity"/> of the <see cref="ParameterEntity"/>.
        /// </summary>
        /// <value>A <see cref="FittedParameterItemEntity"/>.</value>
        public FittedParameterItemEntity FittedParameterItemEntity { get; set; }
    }
}
