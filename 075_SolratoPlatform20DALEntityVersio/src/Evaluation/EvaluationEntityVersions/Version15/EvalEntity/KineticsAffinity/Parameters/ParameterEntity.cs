namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Serialization partner for the <see cref="Parameter"/> contract.
    /// Needs to be manually maintained whenever the ValueObject class <see cref="Parameter"/> changes.
    /// </summary>
    public class ParameterEntity
    {
        /// <summary>
        /// Gets or sets ParameterIdentifierEntity.
        /// </summary>
        public ParameterIdentifierEntity ParameterIdentifierEntity { get; set; }
        
        /// <summary>
        /// Gets or sets FittedParameterItemEntity.
        /// </summary>
        public FittedParameterItemEntity FittedParameterItemEntity { get; set; }
    }
}
