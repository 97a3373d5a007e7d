namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Serialization partner for the <see cref="FittedParameterItem"/> contract.
    /// Needs to be manually maintained whenever the ValueObject class <see cref="FittedParameterItem"/> changes.
    /// </summary>
    public class FittedParameterItemEntity
    {
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public double Value { get; set; }
        
        /// <summary>
        /// Gets or sets the StandardError.
        /// </summary>
        public double StandardError { get; set; }
    }
}
