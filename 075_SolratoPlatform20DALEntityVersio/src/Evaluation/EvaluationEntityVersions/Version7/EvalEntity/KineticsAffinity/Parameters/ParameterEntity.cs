namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// defines a found fitted parameter that is identified by the ParameterIdentifierEntity
    /// </summary>
    public class ParameterEntity
    {
        /// <summary>
        /// links the fitted parameter value to the ParameterIdentifierEntity (the template entity)
        /// that has generated this value
        /// </summary>
        public ParameterIdentifierEntity ParameterIdentifierEntity { get; set; }

        /// <summary>
        /// Gets or sets the fitted parameter.
        /// </summary>
        /// <value>
        /// The fitted parameter.
        /// </value>
        public FittedParameterItemEntity FittedParameterItemEntity { get; set; }
    }
}
