namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Serialization partner for the <see cref="ParameterIdentifier"/> contract.
    /// Needs to be manually maintained whenever the ValueObject class <see cref="ParameterIdentifier"/> changes.
    /// </summary>
    public class ParameterIdentifierEntity
    {
        /// <summary>
        /// Gets or sets the Key.
        /// </summary>
        public string Key { get; set; }
        
        /// <summary>
        /// Gets or sets the ParameterName.
        /// </summary>
        public string ParameterName { get; set; }
    }
}
