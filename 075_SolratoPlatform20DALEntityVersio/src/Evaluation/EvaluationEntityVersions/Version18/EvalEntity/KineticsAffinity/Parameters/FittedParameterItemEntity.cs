namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Represents the <see cref="FittedParameterItemEntity"/> class.
    /// </summary>
    public class FittedParameterItemEntity
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public double Value { get; set; }

        /// <summary>
        /// Gets or sets the standard error.
        /// </summary>
        /// <value>The standard error.</value>
        public double StandardError { get; set; }
    }
}
